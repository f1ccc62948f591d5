using System;
using System.Diagnostics;
using System.Linq;
using Xunit;

namespace SimulateKeyPress.Tests
{
    public class StartTests
    {
        /// <summary>
        /// Runs the host example under mono with the shipped mapping; each input line is one tick's buttons.
        /// The keys come back as "virtual key, scan code, down or up".
        /// </summary>
        [Theory]
        [InlineData("BACK\n\nLB,RB\n\nY\n\n\n", "1B 01 down,1B 01 up," +
            "54 14 down,54 14 down,54 14 up,54 14 up,0D 1C down,0D 1C down,0D 1C up,0D 1C up," +
            "A0 2A down,45 12 down,A0 2A up,45 12 up")]
        [InlineData("Y\n", "")]
        [InlineData("Y\n\n", "A0 2A down,45 12 down")]
        public void ScriptHostSendsTheMappedKeysTickByTick(string input, string expected)
        {
            ProcessStartInfo start = new ProcessStartInfo("mono", "ScriptHost.exe")
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false,
                RedirectStandardInput = true,
                RedirectStandardOutput = true
            };
            using (Process host = Process.Start(start))
            {
                host.StandardInput.Write(input);
                host.StandardInput.Close();
                string[] keys = host.StandardOutput.ReadToEnd().Split('\n')
                    .Where(line => line.StartsWith("SendInput: "))
                    .Select(line => line.Replace("SendInput: vk 0x", "").Replace(" scan 0x", " ")).ToArray();
                host.WaitForExit();

                Assert.Equal(0, host.ExitCode);
                Assert.Equal(expected, string.Join(",", keys));
            }
        }
    }
}
