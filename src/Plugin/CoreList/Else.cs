/*
 * Handles Else and ElseIf commands. It walks the jump table backwards, starting two lines above
 * the current one, looking for entries whose first word is "@If". For each one it relabels the
 * current line's entry and moves the current line according to the boolean stored earlier under
 * "#CaseRule_Result#". A true result writes "0" to IfRESULTVAR and jumps to the line after that
 * "@If" entry. A false result writes "1" and steps one line ahead.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Windows.Forms;

namespace CR_Plugin
{
    public class Else : CrazyRobotInterface.CRPlugin
    {
        protected override bool Process()
        {
            for (int k = PublicData.CodeLine - 2; k >= 0; k--)
            {
                string[] lines = ((string)PublicData.JumpCommand[k]).Split(new char[1] { ' ' });
                if (lines[0] == "@If")
                {
                    PublicData.JumpCommand.Remove(PublicData.CodeLine);
                    // The fourth space-separated word of the "@If" entry becomes part of the
                    // label, giving the same "@Label_EndIf_<n>_Else" form that If.Process writes
                    // for Else lines.
                    PublicData.JumpCommand[PublicData.CodeLine] = "@Label_EndIf_" + lines[3] + "_Else";

                    // The cast fails when the key is missing or holds something other than a
                    // boolean, so a case rule must have stored its result before Else runs.
                    if ((bool)PublicData.currentVar["#CaseRule_Result#"] == true)
                    {
                        PublicData.currentVar["IfRESULTVAR"] = "0";
                        FormOP.LogFormCall.SetLogToForm(CodeParse.Supper_Language.GetLanguageInfo("CmdListStructInfo17", "执行生成条件,结果为真,遇到@Else时跳转到指定位置!"), System.Drawing.Color.Blue);
                        // Example: an "@If" entry found at index 4 sets CodeLine to 5.
                        PublicData.CodeLine = k + 1;

                    }
                    else
                    {
                        PublicData.currentVar["IfRESULTVAR"] = "1";
                        FormOP.LogFormCall.SetLogToForm(CodeParse.Supper_Language.GetLanguageInfo("CmdListStructInfo18", "执行生成条件,结果为假,忽略Else段!"), System.Drawing.Color.Blue);
                        PublicData.CodeLine++;
                    }


                }
            }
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

        public override string GetHelp { get { return null; } }
        public override string PluginName { get { return CodeParse.Supper_Language.GetLanguageInfo("PluginName_Else", ""); } }
        /// <summary>
        /// Matches both "ElseIf" and "Else", so ElseIf lines take this same path.
        /// </summary>
        public override string ExpressionReg { get { return ParameterConfig.StringHelper.GetExpressionReg(@"Command:""ElseIf|Else"""); } }
        public override bool Check()
        {
            return true;
        }

        public override string Intro
        {
            get
            {
                return CodeParse.Supper_Language.GetLanguageInfo("Else_Help", "定义循环指令 :");

            }
        }
    }
}
