/*
 * A script command plugin that asks the nearest enclosing while loop to break. Process always
 * reports success, and the real work happens in its finally block. That block climbs the
 * ParentPlugin chain until it reaches a WhileLoop WhilePlugin or a While entry, then calls
 * BreakWhile on the WhilePlugin if one was found. The other overrides return fixed values.
 */
using System;
using CrazyRobotPlugins.CrazyRobotTools;
using System.Diagnostics;
using CrazyRobotInterface;

namespace CR_Plugin{
    /// <summary>
    /// └Ø▓╗╗žį╔ķÓķ_ä╚█M
    /// </summary>
    public class BreakWhile : CrazyRobotInterface.CRPlugin
    {
        public override string GetHelp
        {
            get { return null; }
        }

        public override string ExpressionReg
        {
            // Matches BreakWhile, optionally followed by '!', at line start or after whitespace,
            // then whitespace and one non-space argument.
            get { return @"(^\s*|\s+)(BreakWhile!?)(\s+)(\S+)(\s|$)\s*"; }
        }

        public override string PluginName
        {
            get { return "▓╗╗žį├Ó"; }
        }

        public override string Intro
        {
            get { return "ÅĒųŲÆ+≈: ▓╗║ŽħN║ĄūYč¬╝┤╠°│÷ÄĒ"; }
        }


        protected override bool Process()
        {
            try{
            // The true result is fixed before the finally block runs, so the search below cannot
            // change it, though an exception thrown there would replace it.
            return true;
            }
            finally{

            WhilePlugin whilePlugin = null;
                   // This loop reassigns m_ProcessPlugin to each ancestor in turn, so afterwards
                   // the field points at the child of the plugin where the walk stopped, not at
                   // this command.
                   while (this.m_ProcessPlugin.ParentPlugin != null)
                {
                    if (this.m_ProcessPlugin.ParentPlugin.SyntaxGroupString[5].Equals("WhileLoop",StringComparison.OrdinalIgnoreCase)
                    && (this.m_ProcessPlugin.ParentPlugin is CrazyRobotInterface.WhilePlugin)
                    )
                    {
                        whilePlugin=this.m_ProcessPlugin.ParentPlugin as WhilePlugin;
                        if(whilePlugin !=null)
                        {
                            break;
                        }
                    }
                    else if(this.m_ProcessPlugin.ParentPlugin.SyntaxGroupString[4].Equals("While",StringComparison.OrdinalIgnoreCase))
                    {
                       break;
                    }
                    this.m_ProcessPlugin = this.m_ProcessPlugin.ParentPlugin;
                }

                   if (whilePlugin != null )whilePlugin.BreakWhile();
            }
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
