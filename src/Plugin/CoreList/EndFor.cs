/*
 * Closes the innermost For loop by advancing the loop entry on top of parsecs.loopStack, sending
 * execution back to its For line and popping the entry. Loops with Where conditions are first
 * re-evaluated through LoopsParse. If that result is false, the entry is popped without jumping
 * back. Counters move by one per pass, or by each value of the step string when For recorded one.
 */
using System;
using System.Windows.Forms;

namespace CR_Plugin
{
    public class EndFor : CrazyRobotInterface.CRPlugin
    {
        public override string GetHelp
        {
            get { return @""; }
        }

        public override string ExpressionReg { get { return ParameterConfig.StringHelper.GetExpressionReg(@"Command:""EndFor"""); } }
        public override string PluginName { get { return CodeParse.Supper_Language.GetLanguageInfo("PluginName_EndFor", ""); } }
        public override string Intro
        {
            get
            {
                return CodeParse.Supper_Language.GetLanguageInfo("EndFor_Help", "定义循环指令 :");
            }
        }

        protected override bool Process()
        {

            // Peek rather than Pop: the entry stays on the stack until the end of this method, and
            // Check has already confirmed its type.
            Loops loops = parsecs.loopStack.Peek() as Loops;
            if (loops.ForParameter.WhereLogic.Count > 0)
            {
                CodeParse.LoopsParse ParseCom = new CodeParse.LoopsParse(PublicData.ProcessedVarStruct, parsecs, this, loops);
                ParseCom.Parse();
                Loops curloops = parsecs.loopStack.Peek() as Loops;
                // A Where loop whose conditions now evaluate false is popped here and returns true
                // with CodeLine left as it is.
                if (curloops.ForParameter.WhereValue[curloops] == false)
                {
                    parsecs.loopStack.Pop();
                    OK = true;
                    return true;
                }
                else
                {
                    // When the condition still holds, the entry is reset and a copy is pushed.
                    // That copy is what the Pop at the end of this method removes, while the
                    // counters below are advanced on the entry peeked at the start.
                    curloops.loopID.Clear();
                    OK = false;
                    curloops.Reset();
                    parsecs.loopStack.Push(curloops.Copy());
                }
            }
            if (loops._StepSize != null)
            {
                // Each space-separated step value is applied to every counter and takes one off
                // the last remaining-count slot. On an increasing loop, the step string "2 3" adds
                // 5 to each counter and takes 2 off that slot.
                string[] step = CodeParse.AlgorithmHelper.Explain_CRSequence_Single_Paramter(loops._StepSize, ' ');
                if (loops.IsInc)
                {

                    for (int i = 0; i < step.Length; i++)
                    {
                        for (int j = 0; j < loops.LoopVar.Length; j++)
                        {
                            loops.LoopVar[j] += Convert.ToDouble(step[i]);
                        }
                        loops.arrayIndex[loops.arrayIndex.Length - 1] -= 1;

                    }
                }
                else
                {
                    for (int i = 0; i < step.Length; i++)
                    {
                        for (int j = 0; j < loops.LoopVar.Length; j++)
                        {
                            loops.LoopVar[j] -= Convert.ToDouble(step[i]);
                        }
                        loops.arrayIndex[loops.arrayIndex.Length - 1] -= 1;
                    }
                }
                loops.whileCount++;
                // Every n-th pass, where n is Numberofsimultaneousloops and is greater than 1,
                // takes one more off that slot. With n = 3 this happens when whileCount reaches 3,
                // 6, 9. For.Process always leaves n non-zero.
                if (loops.whileCount % loops.Numberofsimultaneousloops == 0 && loops.Numberofsimultaneousloops > 1)
                {
                    loops.arrayIndex[loops.arrayIndex.Length - 1] -= 1;
                }
                PublicData.CodeLine = loops.ForLine;

            }
            else
            {
                for (int i = 0; i < loops.LoopVar.Length; i++)
                {
                    if (loops.IsInc) loops.LoopVar[i]++;
                    else loops.LoopVar[i]--;
                }
                loops.whileCount++;
                if (loops.whileCount % loops.Numberofsimultaneousloops == 0 && loops.Numberofsimultaneousloops > 1)
                {
                    loops.arrayIndex[loops.arrayIndex.Length - 1] -= 1;
                }
                PublicData.CodeLine = loops.ForLine;
            }


          

        

            parsecs.loopStack.Pop();


            OK = true;
            return true;
        }

        public  override bool Check()
        {
            // Only a Loops entry on top can be closed. Any other kind of entry means this EndFor
            // has no matching For, and the message is kept in LastError.
            if (parsecs.loopStack.Peek().GetType().Name != "Loops")
            {
                string EndForInfo1 = CodeParse.Supper_Language.GetLanguageInfo("EndForInfo1", "找不到EndFor关联的For循环语句");
                LastError = EndForInfo1;
                return false;
            }
            return true;
        }

        public override string ShowConfigDialog(string[] InputElement, string m_CommandLine)
        {
            return "@";
        }

        public override void StopChild()
        {

        }


    }
}
