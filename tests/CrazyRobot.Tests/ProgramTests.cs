/*
 * Starts the built CrazyRobot.exe under mono as a child process with redirected streams. It checks
 * exit codes and usage text in script mode, and in remote mode that tasks sent through a
 * RemoteCore proxy run in the child, one after the other.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using CR_Plugin;
using CrazyRobotInterface;
using Xunit;

namespace CrazyRobot.Tests
{
    public class ProgramTests
    {
        private static Process Start(string arguments)
        {
            string exe = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CrazyRobot.exe");
            // The path is quoted so that a build folder with spaces stays one argument.
            ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments);
            info.UseShellExecute = false;
            info.RedirectStandardInput = true;
            info.RedirectStandardOutput = true;
            info.RedirectStandardError = true;
            return Process.Start(info);
        }

        private static int Exit(string arguments, out string output)
        {
            using (Process process = Start(arguments))
            {
                // Both streams are read to the end before waiting and are joined, so assertions
                // can find text from either.
                output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                process.WaitForExit();
                return process.ExitCode;
            }
        }

        [Fact]
        public void ProgramRunsAScriptAndReportsErrorsByExitCode()
        {
            // The demo script lies five folders above the output folder; with the argument World
            // it is expected to print "Hello, World!".
            string output, demo = Path.GetFullPath(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../../examples/demo.txt"));
            Assert.Equal(0, Exit("\"" + demo + "\" World", out output));
            Assert.Contains("Hello, World!", output);

            string bad = Path.Combine(Robot.TempDir(), "bad.txt");
            File.WriteAllText(bad, "Bogus line\n");
            // An unknown line gives exit code 1, as does running with no arguments, which also
            // prints the usage text.
            Assert.Equal(1, Exit("\"" + bad + "\"", out output));
            Assert.Equal(1, Exit("", out output));
            Assert.Contains("CrazyRobot SCRIPT", output);
        }

        [Fact]
        public void RemoteModeRunsTasksSentToRemoteCore()
        {
            // Port 0 lets the OS pick a free port, which is released again so the child can bind
            // it.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();

            using (Process process = Start("-remote " + port))
            {
                // The child prints its service URL first, so reading one line also waits until the
                // channel is registered.
                string url = process.StandardOutput.ReadLine();
                MessageQueueObject task = new MessageQueueObject { CommandList = new[] { "WriteLine remote hello", "@GetCRVar,alice" }, UserID = "alice" };
                task.Tags["role"] = "admin";
                RemoteCore core = (RemoteCore)Activator.GetObject(typeof(RemoteCore), url);
                // The first task sleeps 1000 ms and the second is sent 300 ms later, so it arrives
                // while the first still runs and must wait on the child's task lock; both outputs
                // are still expected.
                Thread first = new Thread(() => core.Run(new MessageQueueObject { CommandList = new[] { "Sleep 1000", "WriteLine first done" } }));
                first.Start();
                Thread.Sleep(300);
                core.Run(task);
                first.Join();
                // Closing stdin completes the child's Console.ReadLine, so Serve returns and the
                // process exits.
                process.StandardInput.Close();
                Assert.True(process.WaitForExit(20000));
                string output = process.StandardOutput.ReadToEnd();
                Assert.Contains("remote hello", output);
                Assert.Contains("first done", output);
                // @GetCRVar writes the caller's tags to stderr, so alice.role=admin shows that the
                // task's UserID and Tags reached PublicData.AuthInfo.
                Assert.Contains("alice.role=admin", process.StandardError.ReadToEnd());
            }
        }
    }
}
