/*
 * Picks a mode from the command line. With "-remote PORT" it hosts a remoting singleton whose
 * RemoteStart event hands each received task to RunTask. With a script path it stores the
 * remaining arguments in WFL.Args, sets the user ID to the OS user name, runs the file's lines
 * through ParseCS and maps its bool result to exit code 0 or 1. Both paths use the static
 * PublicData.AuthInfo, so remote tasks replace it under a lock before each run.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using CrazyRobotInterface;

namespace CR_Plugin
{
    /// <summary>
    /// CrazyRobot SCRIPT [ARG...] 执行脚本; CrazyRobot -remote PORT 接受远程任务
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Only exactly two arguments select remote mode; "-remote" alone is taken as a script
            // path, and Convert.ToInt32 throws on a non-numeric port.
            if (args.Length == 2 && args[0] == "-remote")
            {
                Serve(Convert.ToInt32(args[1]));
                return 0;
            }
            if (args.Length == 0)
            {
                Console.Error.WriteLine(CodeParse.Supper_Language.GetLanguageInfo("Usage", "用法: CrazyRobot SCRIPT [ARG...] 或 CrazyRobot -remote PORT"));
                return 1;
            }
            // Skip(1) drops the script path, so "demo.txt World" leaves WFL.Args as ["World"].
            WFL.Args = args.Skip(1).ToArray();
            PublicData.AuthInfo.UserID = Environment.UserName;
            return new CodeParse.ParseCS().Run(File.ReadAllLines(args[0])) ? 0 : 1;
        }

        /// <summary>
        /// 在127.0.0.1:port上注册RemoteCore,直到标准输入给出一行或结束
        /// </summary>
        private static void Serve(int port)
        {
            Hashtable properties = new Hashtable();
            properties["bindTo"] = "127.0.0.1";
            properties["port"] = port;
            ChannelServices.RegisterChannel(new TcpChannel(properties, null, null), false);
            RemotingConfiguration.RegisterWellKnownServiceType(typeof(RemoteCore), "RemoteCore", WellKnownObjectMode.Singleton);
            RemoteCore.RemoteStart += RunTask;
            Console.WriteLine("tcp://127.0.0.1:" + port + "/RemoteCore");
            // Blocks the main thread so the channel stays registered until a line arrives or stdin
            // closes; Main then returns 0.
            Console.ReadLine();
        }

        private static readonly object taskLock = new object();

        /// <summary>
        /// 运行状态是静态的,任务逐个执行:同时到达的任务等前一个结束
        /// </summary>
        private static void RunTask(MessageQueueObject task)
        {
            lock (taskLock)
            {
                // A fresh AuthInfo per task keeps the previous caller's tags out of this run.
                PublicData.AuthInfo = new AuthInfo();
                PublicData.AuthInfo.UserID = task.UserID;
                PublicData.AuthInfo.Tags = task.Tags;
                new CodeParse.ParseCS().Run(task.CommandList);
            }
        }
    }
}
