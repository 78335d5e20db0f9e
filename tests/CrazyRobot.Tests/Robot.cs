/*
 * Runs script text through ParseCS in-process and captures stdout and stderr into Out and Err.
 * Because these fields, WFL.Args and PublicData are static, the assembly attribute turns off
 * parallel test runs.
 */
using System;
using System.IO;
using CR_Plugin.CodeParse;
using CrazyRobotInterface;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace CrazyRobot.Tests
{
    /// <summary>
    /// 用ParseCS执行脚本,收集标准输出与标准错误
    /// </summary>
    internal static class Robot
    {
        public static string Out;
        public static string Err;

        public static bool Run(string script, params string[] args)
        {
            // Set on every call, so arguments from an earlier test never carry over.
            WFL.Args = args;
            TextWriter oldOut = Console.Out, oldErr = Console.Error;
            StringWriter output = new StringWriter(), errors = new StringWriter();
            Console.SetOut(output);
            Console.SetError(errors);
            try
            {
                // Carriage returns are stripped before splitting on \n, so scripts with Windows
                // line endings parse the same.
                return new ParseCS().Run(script.Replace("\r", "").Split('\n'));
            }
            finally
            {
                // The finally restores the console even when Run throws, and fills Out and Err on
                // both paths.
                Console.SetOut(oldOut);
                Console.SetError(oldErr);
                Out = output.ToString().Replace("\r", "");
                Err = errors.ToString().Replace("\r", "");
            }
        }

        /// <summary>
        /// 测试用的临时目录
        /// </summary>
        public static string TempDir()
        {
            // The GUID name gives every call its own empty folder.
            string dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }
    }
}
