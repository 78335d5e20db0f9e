/*
 * Pauses script execution. Process converts SyntaxGroupString[4] to a long with
 * DbExpressionParser.ConvertToLong, passes it through ConvertTimeMilisec2Hour and blocks the
 * current thread in Thread.Sleep for the result. Check always succeeds.
 */
using System.Threading;
using CrazyRobotPlugins.CrazyRobotTools;

namespace CR_Plugin
{
    public class Sleep : CrazyRobotInterface.CRPlugin
    {
        public override string GetHelp
        {
            get { return null; }
        }

        public override string ExpressionReg
        {
            // Sleep is followed by whitespace or a colon, then directly by a run of digits and '$'
            // characters, as in 'Sleep 500' or 'Sleep:$1'.
            get { return @"(^|\s*)(Sleep)(\s|(\s*:))((\d|\$)+)(\s|$)\s*"; }
        }

        public override string PluginName
        {
            get { return "═Ż├▀ťx┼xĹr│ż"; }
        }

        public override string Intro
        {
            get { return "ÅĒųŲřyŠ¬╠”▓╣ö·šŌĄāųĄŻ¼ėįĖ®ĖŅ╗»"; }
        }

        protected override bool Process()
        {
            long timev = DbExpressionParser.ConvertToLong(this.m_ProcessPlugin.SyntaxGroupString[4]);
            System.Threading.Thread.Sleep(ConvertTimeMilisec2Hour(timev));
            return true;
        }

        /// <summary>
        /// ČŁ▓ķŪųńį
        /// </summary>
        /// <returns></returns>
        public override bool Check()
        {
            return true;
        }

        /// <summary>
        /// Õ╝Š»╗šæīŚ╚
        /// </summary>
        /// <param name="InputElement"></param>
        /// <param name="m_CommandLine"></param>
        /// <returns></returns>
        public override string ShowConfigDialog(string[] InputElement, string m_CommandLine)
        {
            return null;
        }

        /// <summary>
        /// StopChild is empty, so a thread already inside Thread.Sleep waits until the full time
        /// has passed.
        /// </summary>
        public override void StopChild()
        {
        }
    }

}
