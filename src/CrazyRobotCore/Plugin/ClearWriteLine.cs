/*
 * Clears the console and then hands off to a newly created WriteLine plugin, returning whatever
 * that plugin's Run reports as this command's result.
 */
using System;
using System.Threading;
using CrazyRobotInterface;
using Timer = System.Timers.Timer;

namespace CR_Plugin
{
    public class ClearWriteLine : CRPlugin
    {
        public override string GetHelp
        {
            get
            {
                return @"
                    #清除并输出语句

                    格式
                    ClearWriteLine
                    由输出语句组成
    ";
            }
        }


        public override string ExpressionReg { get { return ""; } }

        public override string PluginName { get { return "ClearWriteLine"; } }

        public override string Intro { get { return "ClearWriteLine"; } }

        protected override bool Process()
        {
            // The clear comes first, so the line written next appears on an empty console.
            Console.Clear();
            var WriteLineMethod = new WriteLine();
            // A separate WriteLine instance is run, so its success flag, not a fixed value,
            // decides this command's outcome.
            return WriteLineMethod.Run();
        }

        public override bool Check()
        {
            return true;
        }

        public override string ShowConfigDialog(string[] InputElement, string m_CommandLine)
        {
            return null;
        }

        public override void StopChild()
        {
        }
    }
}
