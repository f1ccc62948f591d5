using System.IO;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Input;
using TalviDex;
using Xunit;

namespace SimulateKeyPress.Tests
{
    public class MappingFileTests
    {
        static X360PadVKEmulate Load(bool expected, params string[] lines)
        {
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, lines);
            X360PadVKEmulate pad = new X360PadVKEmulate(1);
            Assert.Equal(expected, pad.LoadVKEmuFromFile(path));
            File.Delete(path);
            return pad;
        }

        [Fact]
        public void LoadsCombinationsAndHeldKeysSkippingCommentsAndEmptyLines()
        {
            X360PadVKEmulate pad = Load(true, "# BUTTONS=KEYS", "", "LB,RB=T,Enter", "Y={LShiftKey,E}");

            Assert.Equal(2, pad.VKMapping.Count);
            VirtualKey[] combination = pad.VKMapping.First(m => m.Key.SequenceEqual(new[] { Buttons.LeftShoulder, Buttons.RightShoulder })).Value;
            Assert.Equal(new[] { Keys.T, Keys.Enter }, combination.Select(k => k.KeyToEmulate).ToArray());
            Assert.All(combination, k => Assert.False(k.HoldKey));
            VirtualKey[] held = pad.VKMapping.First(m => m.Key.SequenceEqual(new[] { Buttons.Y })).Value;
            Assert.Equal(new[] { Keys.LShiftKey, Keys.E }, held.Select(k => k.KeyToEmulate).ToArray());
            Assert.All(held, k => Assert.True(k.HoldKey));
        }

        [Fact]
        public void UnknownButtonOrKeyOrMissingFileFailsTheLoad()
        {
            Assert.Empty(Load(false, "A=Escape", "LB,ZZ=T").VKMapping);
            Assert.Empty(Load(false, "A=Escape", "B=T,NoSuchKey").VKMapping);
            Assert.False(new X360PadVKEmulate(1).LoadVKEmuFromFile(Path.Combine(Path.GetTempPath(), "no-such-mapping.txt")));
        }

        [Fact]
        public void UpdateVirtualKeysQueuesACombinationOnlyWhenAllItsButtonsAreDownAndAfterThePadIsPluggedBackIn()
        {
            GamePad.SetState(PlayerIndex.One, new GamePadState(true, 0));
            X360PadVKEmulate pad = Load(true, "LB,RB=T,Enter");

            GamePad.SetState(PlayerIndex.One, new GamePadState(true, Buttons.LeftShoulder));
            pad.UpdateVirtualKeys();
            Assert.Empty(pad.keyPipeLine);

            GamePad.SetState(PlayerIndex.One, new GamePadState(true, Buttons.LeftShoulder | Buttons.RightShoulder));
            pad.UpdateVirtualKeys();
            Assert.Same(pad.VKMapping.Values.Single(), Assert.Single(pad.keyPipeLine));

            GamePad.SetState(PlayerIndex.One, new GamePadState(false, 0));
            pad.UpdateVirtualKeys();
            GamePad.SetState(PlayerIndex.One, new GamePadState(true, Buttons.LeftShoulder | Buttons.RightShoulder));
            pad.UpdateVirtualKeys();
            Assert.Equal(2, pad.keyPipeLine.Count);
        }
    }
}
