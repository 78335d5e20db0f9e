/*
 * Evaluates an If or Case condition and, when it holds, relabels later EndIf and Else lines in the
 * jump table with this line's number. The condition string is split into a left side, an operator
 * and a right side, and variables are substituted. The two sides are then compared as trimmed
 * text. A false condition records the position with loopReset and returns false without touching
 * the jump table.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace CR_Plugin
{
    /// <summary>
    /// 逻辑If语句
    /// </summary>
    public class If : CrazyRobotInterface.CRPlugin
    {
        protected override bool Process()
        {
            OK = true;
            logicIF logic = new logicIF();
            logic.leftExpStr = CodeParse.ExpressionHelper.GetLeftExpression((string)PublicData.parameters[0]);
            logic.rightExpStr = CodeParse.ExpressionHelper.GetRightExpression((string)PublicData.parameters[0]);
            logic.opType = CodeParse.ExpressionHelper.GetOpType((string)PublicData.parameters[0]);
            // Matching uses the recalculated copy, so variables on either side are resolved before
            // comparison.
            logicIF newLogicIF = VarLocationParse.RecalculateLogicIF(logic, PublicData.currentVar);

            switch (newLogicIF.opType)
            {
                // "==" needs equal trimmed text, and "^=" below needs different trimmed text.
                case "==": if (newLogicIF.leftExpStr.Trim() != newLogicIF.rightExpStr.Trim())
                    {
                        PublicData.loopReset.AddCurrentPosition();
                        return false;
                    }
                    break;
                // "=~" treats the right side as a case-insensitive pattern searched in the left
                // side; "abc123" =~ "^ABC" holds. An invalid pattern makes the Regex constructor
                // throw.
                case "=~": System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(newLogicIF.rightExpStr.Trim(), System.Text.RegularExpressions.RegexOptions.IgnoreCase);
                    bool result = regex.IsMatch(newLogicIF.leftExpStr.Trim());

                    if (result == false)
                    {
                        PublicData.loopReset.AddCurrentPosition();
                        return false;
                    }
                    break;
                case "^=": if (newLogicIF.leftExpStr.Trim() == newLogicIF.rightExpStr.Trim())
                    {
                        PublicData.loopReset.AddCurrentPosition();
                        return false;
                    }
                    break;
                // Any other operator text lets the condition pass.
                default:
                    break;
            }
  

  
            // The scan runs from the current line to the end of the list. Every later "@EndIf" or
            // "@Endif" gets "@Label_EndIf_<line>", and every later line starting with "@Else" gets
            // the same label plus "_Else", the form Else.Process also writes.
            for (int k = PublicData.CodeLine; k < PublicData.CR_Command_List.Length; k++)
            {
                if (PublicData.CR_Command_List[k].Trim() == "@Endif" || PublicData.CR_Command_List[k].Trim() == "@EndIf")
                {
                    PublicData.JumpCommand.Remove(k);
                    PublicData.JumpCommand[k] = "@Label_EndIf_" + PublicData.CodeLine;
                }
                if (PublicData.CR_Command_List[k].Trim().StartsWith("@Else") || PublicData.CR_Command_List[k].Trim().StartsWith("@ElseIf"))
                {
                    PublicData.JumpCommand.Remove(k);
                    PublicData.JumpCommand[k] = "@Label_EndIf_" + PublicData.CodeLine + "_Else";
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

        public override string GetHelp
        {
            get { return @""; }
        }

        public override string PluginName { get { return CodeParse.Supper_Language.GetLanguageInfo("PluginName_If", ""); } }

        public override string ExpressionReg { get { return ParameterConfig.StringHelper.GetExpressionReg(@"Command:""(Case|If)"""); } }
        public override bool Check()
        {
            return true;
        }

        public override string Intro
        {
            get
            {
                return CodeParse.Supper_Language.GetLanguageInfo("If_Help", "定义循环指令 :");
            }
        }
    }
}
