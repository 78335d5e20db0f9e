/*
 * Marks the end of an If block. Its Process only reports success, because If.Process has already
 * rewritten this line's jump-table entry to an end-if label.
 */
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace CR_Plugin
{
    public class EndIf : CrazyRobotInterface.CRPlugin
    {
        protected override bool Process()
        {
            OK = true;
            return true;
        }

        public override void StopChild()
        {
        }

        public override string ShowConfigDialog(string[] InputElement, string m_CommandLine)
        {
            return "@";
        }

        public override string GetHelp
        {
            get
            {
                return @"";
            }
        }

        public override string PluginName { get { return CodeParse.Supper_Language.GetLanguageInfo("PluginName_EndIf", ""); } }

        public override string ExpressionReg { get { return ParameterConfig.StringHelper.GetExpressionReg(@"Command:""EndIf"""); } }
        public override bool Check()
        {
            return true;
        }

        public override string Intro
        {
            get
            {
                return CodeParse.Supper_Language.GetLanguageInfo("EndIf_Help", "");
            }
        }
    }
}
