/*
 * Prints one line to the console: the text at input element 1, with every "[命令行参数]" placeholder
 * replaced by the value from WFL.GetCommandLineArg(). The command always reports success, and
 * ClearWriteLine reuses it after clearing the screen.
 */
using System;
using System.Threading;
using CrazyRobotInterface;
using Timer = System.Timers.Timer;

namespace CR_Plugin
{
    public class WriteLine : CRPlugin
    {
        public override string GetHelp
        {
            get
            {
                return @"
                    #输出语句

                    格式
                    WriteLine值

                    值说明
                    字符
                    %一托
                    #注释
                    [命令行参数]
                    空

    ";
            }
        }


        public override string ExpressionReg { get { return ""; } }

        public override string PluginName { get { return "WriteLine"; } }

        public override string Intro { get { return "输出语句"; } }

        protected override bool Process()
        {
            var repString = InputElement.GetStringByIndex(1);
            // Replace substitutes every occurrence; with element text "Hi [命令行参数]!" and an
            // argument of "x", the output is "Hi x!".
            repString= repString.Replace("[命令行参数]", WFL.GetCommandLineArg());
            Console.WriteLine(repString);
            return true;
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
