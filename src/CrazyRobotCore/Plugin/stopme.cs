/*
 * A stop command plugin whose only action is clearing SafeLock._client; every other override
 * returns a fixed value.
 */
using CrazyRobotPlugins.CrazyRobotTools;
using CrazyRobotInterface;

namespace CR_Plugin
{
    public class stopme : CrazyRobotInterface.CRPlugin
    {
        public override string GetHelp
        {
            get { return null; }
        }

        public override string ExpressionReg
        {
            // The pattern comes from the shared RobotReg.stopMe member instead of being written
            // inline.
            get { return RobotReg.stopMe; }
        }

        public override string PluginName
        {
            get { return "═ŻųčŠ┌░▓╚½"; }
        }

        public override string Intro
        {
            get { return "═ŻųčŪ░÷╩┴ļmĪ░┤┼»┬Ų▒▀¬čb▀dĪ▒┐ž÷╚ŅTŽ┬ķē"; }
        }

        protected override bool Process()
        {
            // _client is reached through the type name, so it is static: setting it to null
            // affects every reader of SafeLock._client in the process, not only this plugin
            // instance.
            CrazyRobotInterface.SafeLock._client = null;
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

        public override void StopChild()
        {
        }


    }
}
