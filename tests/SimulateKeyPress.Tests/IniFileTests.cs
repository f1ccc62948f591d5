using System.IO;
using Microsoft.Xna.Framework.Input;
using TalviDex;
using Xunit;

namespace SimulateKeyPress.Tests
{
    public class IniFileTests
    {
        static IniFile NewIni()
        {
            string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".ini");
            return new IniFile(path);
        }

        [Fact]
        public void WrittenValuesReadBackAndKeepTheirSection()
        {
            IniFile ini = NewIni();
            ini.IniWriteValue("Pad", "Jump", "A");
            ini.IniWriteValue("Pad", "Run", "X");
            ini.IniWriteValue("Pad", "Jump", "B");

            Assert.Equal("B", ini.IniReadValue("Pad", "Jump"));
            Assert.Equal("X", ini.IniReadValue("Pad", "Run"));
            File.Delete(ini.path);
        }

        [Fact]
        public void GetValueFromIniConvertsNumbersAndRejectsAnInvalidValue()
        {
            IniFile ini = NewIni();
            ini.IniWriteValue("Settings", "Count", "42");
            ini.IniWriteValue("Settings", "Speed", "1.5");
            ini.IniWriteValue("Settings", "Bad", "fast");
            int count = 0;
            float speed = 0;

            Assert.True(ini.GetValueFromIni(ref count, "Settings", "Count"));
            Assert.Equal(42, count);
            Assert.True(ini.GetValueFromIni(ref speed, "Settings", "Speed"));
            Assert.Equal(1.5f, speed);
            Assert.False(ini.GetValueFromIni(ref count, "Settings", "Bad"));
            File.Delete(ini.path);
        }

        [Fact]
        public void MapButtonsReadsACombinationFromTheIni()
        {
            IniFile ini = NewIni();
            ini.IniWriteValue("Pad", "Combo", "LB,RB");

            Assert.Equal(new[] { Buttons.LeftShoulder, Buttons.RightShoulder }, new ControllerParser().MapButtons(ini, "Pad", "Combo"));
            File.Delete(ini.path);
        }
    }
}
