/*
 * A Set script command plugin that declares its pattern and names but performs no assignment
 * itself: Process and Check return true unconditionally, and GetHelp and ShowConfigDialog return
 * null.
 */
using System.Diagnostics;
using CrazyRobotPlugins.CrazyRobotTools;
namespace CR_Plugin
{
    /// <summary>
    /// ųéä╗│õāõ╗ńų«┤«Ų▒▀¬╚┌ąĶšŌŲųĪŻ
    /// </summary>
    public class Set : CrazyRobotInterface.CRPlugin
    {
        public override string GetHelp
        {
            get { return null; }
        }

        public override string ExpressionReg
        {
            // Example: 'Set a b c' matches the first alternative and 'Set: a b c' the second; 'Set
            // a b' fails both because three tokens are required, but any '#' line still matches.
            get { return "(\\s*Set\\s+(\\S+)\\s+(\\S+)\\s+(\\S+)\\s*)|(\\s*(Set)\\s*(:)\\s+(\\S+)\\s+(\\S+)\\s+(\\S+)\\s*)|(^#[^\\n]*)"; }
        }

        public override string PluginName
        {
            get { return "│õāõ«┤«Ų◣"; }
        }

        public override string Intro
        {
            get { return "│õāõ«┤«Ų◣,┤┼═©░čą¶┴ą│╔░čą¶,▓ķŅ─╦©╗žśŠ░čą¶’K┤«ųĄ"; }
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

        public override void StopChild()
        {

        }

    }
}
