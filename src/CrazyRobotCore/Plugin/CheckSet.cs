/*
 * A CheckSet script command plugin whose methods hold no logic: Process and Check always return
 * true, and the help text and config dialog are null.
 */
using System.Diagnostics;

namespace CR_Plugin
{
    /// <summary>
    /// ųéä╗╗ŲĖčČŌ
    /// ČŌĘęČ©ęåę▓╩ŪŅ╗ĖöĢ╝smiŪųŅõüóäČŌ
    /// </summary>
    public class CheckSet : CrazyRobotInterface.CRPlugin
    {
        public override string GetHelp
        {
            get { return null; }
        }

        public override string ExpressionReg
        {
            // Three alternatives: CheckSet followed by three non-space tokens, the same with a
            // colon after CheckSet, or any line starting with '#', so comment lines also match
            // this plugin.
            get { return "(\\s*CheckSet\\s+(\\S+)\\s+(\\S+)\\s+(\\S+)\\s*)|(\\s*(CheckSet)\\s*(:)\\s+(\\S+)\\s+(\\S+)\\s+(\\S+)\\s*)|(^#[^\\n]*)"; }
        }

        public override string PluginName
        {
            get { return "ČŌČ╦Ņ·"; }
        }

        public override string Intro
        {
            get { return "ųÍ╩Š+=,WorkLine,ProcessName,#SetěüīŪöĢČ╗╦Ņ·þųķæÕ¤Ø"; }
         }

        protected override bool Process()
        {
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
        /// Õ╝Š»╗ššæīŚ╚
        /// </summary>
        /// <param name="InputElement"></param>
        /// <param name="m_CommandLine"></param>
        /// <returns></returns>
        public override string ShowConfigDialog(string[] InputElement, string m_CommandLine)
        {
            return null;
        }

        /// <summary>
        /// Process does no work, so there is nothing for StopChild to stop.
        /// </summary>
        public override void StopChild()
        {

        }

    }
}
