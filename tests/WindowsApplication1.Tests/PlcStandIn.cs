using System;
using System.Diagnostics;
using System.IO;
using System.Runtime.InteropServices;
using WindowsApplication1;

namespace WindowsApplication1.Tests
{
    /// <summary>
    /// Runs the PLC stand-in (stubs/plc, built beside the tests) with its link in a new temporary
    /// folder and points the program's port (MainData.ComNumber) at it; Dispose kills it and
    /// removes the folder. Arguments go to the stand-in (device values NAME=VALUE, -p IMAGE).
    /// The port opens with ptymodem.so preloaded, which the test run's settings do.
    /// </summary>
    public sealed class PlcStandIn : IDisposable
    {
        public readonly string Port;
        private readonly string dir;
        private readonly Process process;

        public PlcStandIn(params string[] args)
        {
            dir = Path.Combine(Path.GetTempPath(), "plc-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            Port = Path.Combine(dir, "COM1");
            ProcessStartInfo start = new ProcessStartInfo(
                Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "plc"), string.Join(" ", args) + " " + Port);
            start.UseShellExecute = false;
            start.RedirectStandardOutput = true;
            process = Process.Start(start);
            // The stand-in writes a line once the link is made.
            process.StandardOutput.ReadLine();
            MainData.ComNumber = Port;
        }

        /// <summary>
        /// Stops the stand-in while its pseudo-terminal stays: the port opens, nothing answers.
        /// </summary>
        public void Pause()
        {
            kill(process.Id, 19);
        }

        [DllImport("libc")]
        private static extern int kill(int pid, int signal);

        public void Dispose()
        {
            process.Kill();
            process.WaitForExit();
            Directory.Delete(dir, true);
            MainData.ComNumber = "COM1";
        }
    }
}
