/*
 * A SaveObj script command plugin with the same pattern shape as Set and CheckSet; every override
 * returns a fixed answer, with Process and Check returning true and the help and config dialog
 * returning null.
 */
using System;
using System.Diagnostics;
namespace CR_Plugin
{
    /// <summary>
    /// ųéä╗ĘŌÕŻŪ­
    /// </summary>
    public class SaveObj : CrazyRobotInterface.CRPlugin
    {
        public override string GetHelp
        {
            get { return null; }
        }

        public override string ExpressionReg
        {
            // Matches SaveObj with three non-space tokens, with or without a colon after the
            // keyword, or any line that begins with '#'.
            get { return "(\\s*SaveObj\\s+(\\S+)\\s+(\\S+)\\s+(\\S+)\\s*)|(\\s*(SaveObj)\\s*(:)\\s+(\\S+)\\s+(\\S+)\\s+(\\S+)\\s*)|(^#[^\\n]*)"; }
        }

        public override string PluginName
        {
            get { return "ĘŌÕŻŪ­"; }
        }

        public override string Intro
        {
            get { return "SaveObjĘŌÕŻŪ­,Objects/String"; }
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


        public override string ShowConfigDialog(string[] InputElement, string m_CommandLine)
        {
            return null;
        }

        public override void StopChild()
        {

        }

    }
}
