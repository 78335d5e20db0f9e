/*
 * An EndWhile script command plugin that only supplies its match pattern and names; Process and
 * Check succeed without doing anything, and the help and config dialog return null.
 */
using CrazyRobotPlugins.CrazyRobotTools;
using System.Diagnostics;
using CrazyRobotInterface;

namespace CR_Plugin
{
    /// <summary>
    /// └Ø▓╗╗žį╔ķÓķ_ä╚█M
    /// </summary>
    public class EndWhile : CrazyRobotInterface.CRPlugin
    {
        public override string GetHelp
        {
            get { return null; }
        }

        public override string ExpressionReg
        {
            // EndWhile may carry one trailing symbol from the character class, and because '|'
            // sits between the symbols inside the brackets, '|' itself is also accepted;
            // whitespace and one non-space argument must follow.
            get { return @"(^\s*|\s+)(EndWhile[!|@|#|$|%|^|&|\*|\?]?)(\s+)(\S+)(\s|$)\s*"; }
        }

        public override string PluginName
        {
            get { return "═Ż╦┼╠°╬č│ż"; }
        }

        public override string Intro
        {
            get { return "╚ń╣¹ė▒š²├Ø ○╬č│żöįāY ▀é┐┬╗žų┴Ų÷╩╝w╠ż"; }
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
