/*
 * Runs the repository's start script in simulator-only mode as a child process for one test. It
 * reads the script's output until a "shim: " line, keeping the port the script reported, and
 * exposes that port and the simulator's log file. Dispose terminates the process. Each instance
 * takes a new counter value, which gives it its own log file name and its own SIM_TTY name.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Threading;

namespace IAP_Download_USART.Tests
{
    /// <summary>
    /// Starts the device stand-in (stubs/start.sh --sim-only) for one test, with the simulator
    /// options given, and stops it again. The test process itself has the ioctl shim preloaded
    /// (tests/run.sh).
    /// </summary>
    internal sealed class DeviceStandIn : IDisposable
    {
        private static int counter;
        private readonly Process process;

        public string Port { get; }
        public string LogPath { get; }

        public DeviceStandIn(string simOptions = "--quiet")
        {
            // Five levels up from the test binary folder is taken as the repository root; the
            // start script path is built from it.
            string repo = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../.."));
            // Interlocked gives each instance a distinct number even if two are created at once.
            int n = Interlocked.Increment(ref counter);
            LogPath = Path.Combine(Path.GetTempPath(), "device_sim_test_" + Process.GetCurrentProcess().Id + "_" + n + ".log");
            ProcessStartInfo info = new ProcessStartInfo("bash", "\"" + Path.Combine(repo, "stubs/start.sh") + "\" --sim-only")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            // The counter cycles the device name through ttyUSB70 to ttyUSB89: n=1 gives ttyUSB71,
            // n=19 gives ttyUSB89, n=20 gives ttyUSB70 again.
            info.EnvironmentVariables["SIM_TTY"] = "/dev/ttyUSB" + (70 + n % 20);
            info.EnvironmentVariables["SIM_LOG"] = LogPath;
            info.EnvironmentVariables["SIM_OPTS"] = simOptions;
            // Removing LD_PRELOAD keeps the child from inheriting the preloaded shim that the test
            // process runs with.
            info.EnvironmentVariables.Remove("LD_PRELOAD");
            process = Process.Start(info);
            string line;
            // Blocks until the "shim: " line arrives. If output ends first, the loop stops and
            // Port may still be null.
            while ((line = process.StandardOutput.ReadLine()) != null)
            {
                if (line.StartsWith("port: ")) Port = line.Substring(6);
                if (line.StartsWith("shim: ")) break;
            }
            // Without a reported port the test cannot connect, so the script's stderr goes into
            // the exception message.
            if (Port == null) throw new InvalidOperationException("the device stand-in did not start: " + process.StandardError.ReadToEnd());
        }

        /// <summary>
        /// What the simulator has logged so far.
        /// </summary>
        public string Log
        {
            get
            {
                using (FileStream stream = new FileStream(LogPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                using (StreamReader reader = new StreamReader(stream))
                {
                    return reader.ReadToEnd();
                }
            }
        }

        public void Dispose()
        {
            if (!process.HasExited)
            {
                // Sends SIGTERM through the kill command, then gives the script up to five seconds
                // to exit before the handle is released.
                Process.Start("kill", "-TERM " + process.Id).WaitForExit();
                process.WaitForExit(5000);
            }
            process.Dispose();
        }
    }
}
