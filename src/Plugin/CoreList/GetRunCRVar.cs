/*
 * Copies the tag variables of the signed-in user into the shared variable table when that user's
 * id appears among the command's comma-separated names, and logs each copied value. Nothing is
 * loaded when the variable "System.CallerName" already exists.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CR_Plugin
{
    public class GetRunCRVar : CrazyRobotInterface.CRPlugin
    {
        public override string GetHelp
        {
            get { return @" "; }
        }

        public override string ExpressionReg { get { return ParameterConfig.StringHelper.GetExpressionReg(@"Command:""^\bGetCRVar\b"""); } }
        public override string PluginName { get { return CodeParse.Supper_Language.GetLanguageInfo("PluginName_GetRunCRVar", ""); } }
        public override string Intro
        {
            get
            {
                return CodeParse.Supper_Language.GetLanguageInfo("GetRunCRVar_Help", "定义循环指令 :");
            }
        }

        protected override bool Process()
        {
            OK = true;
            // The "System.CallerName" check that follows returns true before any name is compared,
            // so the whole load is skipped when that variable is present.
            string[] getVarStr = CodeParse.AlgorithmHelper.Explain_CRSequence_Single_Paramter((string)PublicData.parameters[0], ',');
            //用户名不分区大小写,统一按小写处理
            if (PublicData.currentVar.ContainsKey("System.CallerName")) return true;
            foreach (string Tag in getVarStr)
            {
                string TagLower = Tag.Trim().ToLower();
                // Names are trimmed and compared without regard to case. Every listed name equal
                // to the user id repeats the load, so a duplicated name loads and logs twice.
                if (TagLower == PublicData.AuthInfo.UserID.ToLower())
                {
                    // GetTag fills currentVar through the reference. The logging below reads back
                    // the tag itself and one variable per TagList entry, named tag.entry.
                    PublicData.AuthInfo.GetTag(TagLower, ref PublicData.currentVar);
                    // Also stores the user id under the key "90000".
                    PublicData.currentVar["90000"] = PublicData.AuthInfo.UserID;
                    FormOP.LogFormCall.SetLogToFormEx(CodeParse.Supper_Language.GetLanguageInfo("CmdListStructInfo25", "获取外部脚本调用时传入的变量:"), System.Drawing.Color.Blue);
                    FormOP.LogFormCall.SetLogToFormEx(TagLower + "=" + (string)PublicData.currentVar[TagLower], System.Drawing.Color.Blue);
                    foreach (string Tag2 in PublicData.AuthInfo.TagList)
                    {
                        FormOP.LogFormCall.SetLogToFormEx(TagLower + "." + Tag2 + "=" + (string)PublicData.currentVar[TagLower + "." + Tag2], System.Drawing.Color.Blue);

                    }
                }


            }
            return true;
        }

        public override void StopChild()
        {
        }
        public override string ShowConfigDialog(string[] InputElement, string m_CommandLine)
        {
            return "@";
        }

        public override bool Check()
        {
            return true;
        }
    }
}
