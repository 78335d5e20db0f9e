/*
 * Starts a For loop. It reads the command's configuration, works out counters, the iteration count
 * and the step, and pushes a new Loops entry onto parsecs.loopStack for EndFor to advance. The
 * first configuration word picks the mode: "Key" counts keyword matches in file names or file
 * lines, "Loop" takes its count from an option pair, and "Where" builds a condition that must hold
 * on entry and that EndFor checks again. Triples after the mode word define counters by name and
 * start and end values. When the loop should not run, the position is recorded with loopReset and
 * false is returned instead of pushing.
 */
using System;
using System.Drawing;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.IO;
using System.Windows.Forms;

namespace CR_Plugin
{
    public class For : CrazyRobotInterface.CRPlugin
    {
        protected override bool Process()
        {
            OK = true;

            var loops = new Loops();
            loops.Name = "For";
            // ForLine is the line EndFor sends execution back to on each pass.
            loops.ForLine = PublicData.CodeLine;
            // A For placed directly inside another loop nests one level deeper than the parser's
            // current level; otherwise it starts at level 0.
            if (parsecs.LastIsLoop)
            {
                loops.iLastLogicNest = parsecs.iLastLogicNest + 1;
            }
            else
            {
                loops.iLastLogicNest = 0;
            }

            //获取配置
            string[] config = CodeParse.AlgorithmHelper.Explain_CRSequence_Single_Paramter(((string)PublicData.parameters[0]).Substring(4), ' ');

            Exp.A(config);

         

            // Key mode: strs keeps every item from index 2 onward, and config[2] is also split on
            // commas into a location and an optional extension.
            if (config[0] == "Key")
            {
                List<string> strs = config.ToList();
                strs.RemoveRange(0, 2);

                string[] dirhelp = CodeParse.AlgorithmHelper.Explain_CRSequence_Single_Paramter(config[2], ',');
               

                //如果是目录，则搜索符合关键字的文件
                if (CodeParse.AlgorithmHelper.CR_IsDirectory(dirhelp[0]))
                {
                    // Example: config[2] "logs,txt" lists only "*.txt" files, and with no comma
                    // part every file is listed. Each file name adds one to whileCount for every
                    // keyword it contains, so a name holding two keywords counts twice.
                    string extension = dirhelp.Length == 1 ? "*.*" : "*." + dirhelp[1];
                    DirectoryInfo CurrentDir = new DirectoryInfo(dirhelp[0]);
                    FileInfo[] Files = CurrentDir.GetFiles(extension);
                    foreach (FileInfo fl in Files)
                    {
                        foreach (var s in strs)
                        {
                            if (fl.Name.Contains(s))
                            {
                                loops.whileCount++;
                            }
                        }
                    }
                }
                else if (File.Exists(config[1]))
                {
                    string[] fileLines = File.ReadAllLines(config[1]);
                    foreach (string s in fileLines)
                    {
                        foreach (string s1 in strs)
                        {
                            if (s.Contains(s1))
                            {
                                loops.whileCount++;
                            }
                        }
                    }
                }
                else if(dirhelp.Length==1)
                {
                    FileInfo[] fileList = new DirectoryInfo(Environment.CurrentDirectory).GetFiles();
                    foreach (FileInfo fl in fileList)
                    {
                        if (fl.Name.IndexOf(dirhelp[0]) == 0)
                        {
                            foreach (var s in strs)
                            {
                                if (fl.Name.Contains(s))
                                {
                                    loops.whileCount++;
                                }
                            }
                        }
                    }
                }
                else if (config[3] == "#NoneGet#")
                {
                    string tmpmsg = CodeParse.Supper_Language.GetLanguageInfo("LoopParse3", "Key表达式解析错误!");
                    CodeParse.AlgorithmHelper.CR_WarningDialog(tmpmsg);
                    PublicData.loopReset.AddCurrentPosition();
                    return false;
                }
                Exp.A(loops.whileCount);

            }
            //Loop类型
            else if (config[0] == "Loop")
            {
                // The loop body runs once, with i = 1, so only the option letter at config[2] and
                // its value at config[3] are read: "n" sets Numberofsimultaneousloops, "c" sets
                // whileCount and "l" sets loopid.
                for(int i=1;i<2;i++)
                {
                    if (i * 2 < config.Length)
                    {
                        switch(config[2*i])
                        {
                            case "n":loops.Numberofsimultaneousloops = Convert.ToInt32(config[2 * i + 1]);break;
                            case "c":loops.whileCount = Convert.ToInt32(config[2 * i + 1]);break;
                            case "l":loops.loopid = config[2 * i + 1]; break;
                        }
                    }
                    else
                    {
                        switch (config[2 * i])
                        {
                            case "n": loops.Numberofsimultaneousloops = 1; break;
                            case "c": loops.whileCount = 1; break;
                        }
                    }

                }
             
            }

            else if (config[0] == "Where")
            {
                 // Where mode first sets the variable named in config[1] to "-10000", then reads
                 // conditions as variable, operator and expression triples starting at index 4.
                 loops.LoopType = config[0];
                string caseRule = config[0];
                PublicData.currentVar[config[1]] = "-10000";
                // Example: 11 items give (11 - 2) / 3 = 3, so i takes 1 and 2 and reads items 4 to
                // 6 and then 7 to 9. Each triple is also stored under variables named from
                // config[1] plus its sequence number.
                for (int i=1;i<(config.Count()-2)/3;i++)
                {
                    string ForWhereVar = config[3 * i + 1];
                    string ForWhereOP = config[3 * i + 2];
                    string ForWhereExp = config[3 * i + 3];

                    PublicData.currentVar[config[1] + "_All_ForWhere" + i] = ForWhereVar;
                    PublicData.currentVar[config[1] + "_All_ForWhere_OP_" + i] = ForWhereOP;
                    PublicData.currentVar[config[1] + "_All_ForWhere_Exp_" + i] = ForWhereExp;
                    
                    ForWhereParameter tmpparamter = new ForWhereParameter();
                    tmpparamter.ForWhereVar = ForWhereVar;
                    tmpparamter.ForWhereExp = PublicData.ProcessedVarStruct.SubstituteVar(ForWhereExp);
                    tmpparamter.SeqNumber = i;
                    // A non-empty WhereLogic list is what makes EndFor re-evaluate the conditions
                    // on every pass.
                    loops.ForParameter.WhereLogic.Add(tmpparamter);

                    caseRule += " " + CodeParse.CaseRuleHelper.GetRuleSymbol(loops, ForWhereOP, ForWhereVar, ForWhereExp);
                    
                }
                Exp.A("caseRule:" + caseRule);
                // The rule is evaluated with all whitespace removed, and any result other than a
                // boolean true skips the loop.
                object caseValue = CodeParse.CaseRuleHelper.CalulatePostFixExpression(loops, Regex.Replace(caseRule, @"[\s]+", ""), null);
                if (caseValue is bool && (bool)caseValue == true)
                {

                }
                else
                {
                    PublicData.loopReset.AddCurrentPosition();
                    return false;
                }
            }

            //模式下如果没有指定Every则默认1代表每一次循环后都执行
            if (loops.Numberofsimultaneousloops == 0)
            {
                // Keeping this value non-zero stops EndFor's modulo on whileCount from dividing by
                // zero.
                loops.Numberofsimultaneousloops = 1;
            }


            // With more than two items, every full triple after the mode word describes one
            // counter: its name at index 3k + 1 and, at 3k + 2, a range expression that must give
            // "start finish" once preprocessed.
            if (config.Length > 2)
            {


                //获得计数器
                int k, i;
                // Example: 5 items give one counter and 8 items give two.
                loops.LoopVar = new double[(config.Length - 2) / 3];
                double[] start = new double[(config.Length - 2) / 3];
                double[] finish = new double[(config.Length - 2) / 3];
                bool flagVarInit = false;
                for (k = 0; k < (config.Length - 2) / 3; k++)
                {
                    string SimpleExpressionString = CodeParse.AlgorithmHelper.PreProcessForExpression(config[k * 3 + 2], ' ');

                    start[k] = Convert.ToDouble(SimpleExpressionString.Split(' ')[0]);
                    loops.LoopVar[k] = start[k];
                    finish[k] = Convert.ToDouble(SimpleExpressionString.Split(' ')[1]);

                    // flagVarInit is raised when any counter already starts at or past its end:
                    // start >= end for IncTo, or start <= end for DecTo.
                    if (config[0] == "IncTo")
                    {
                        if (start[k] >= finish[k])
                        {
                            flagVarInit = true;
                        }
                    }
                    else if (config[0] == "DecTo")
                    {
                        if (start[k] <= finish[k])
                        {
                            flagVarInit = true;
                        }
                    }
                    // Each counter publishes its start value and a ForTimes variable holding the
                    // current whileCount.
                    PublicData.currentVar.Remove(config[k * 3 + 1] + "ForTimes");
                    PublicData.currentVar[config[k * 3 + 1] + "ForTimes"] = loops.whileCount + "";
                    PublicData.currentVar.Remove(config[k * 3 + 1]);
                    PublicData.currentVar[config[k * 3 + 1]] = loops.LoopVar[k] + "";
                    loops.LoopVarName.Add(config[k * 3 + 1]);
                }
                for (int c = 0; c < (config.Length - 2) / 3; c++)
                {
                    // A "-" in the item at index 3c + 4, for any counter c, makes the whole loop
                    // decreasing.
                    if (config[c * 3 + 2 + 2].Contains("-"))
                    {
                        loops.IsInc = false;
                        break;
                    }
                }
                //如果计数器初始化之后的值已经超过终值，则标记OK为假，并将值暂10000
                string NodoLoopKey = Environment.MachineName + "_NodoLoop";
                // Unless the machine name is one of the two listed, a counter that starts past its
                // end skips the loop. The counters are set to "-10000", OK is cleared, the
                // position is recorded and nothing is pushed.
                if (flagVarInit && NodoLoopKey != "workstation-a.example_NodoLoop" && NodoLoopKey != "workstation-b.example_NodoLoop")
                {
                    for (i = config.Length - 2; i < config.Length; i++)
                    {
                        if (config[i] == "Step")
                        {
                            config[1] = config[2];
                            break;
                        }
                    }
                    OK = false;
                    FormOP.LogFormCall.SetLogToFormEx(CodeParse.Supper_Language.GetLanguageInfo("CmdListStructInfo16", "跳转到EndFor")+"_For", System.Drawing.Color.Blue);

                    for (i = 0; i < (config.Length - 2) / 3; i++)
                    {
                        PublicData.currentVar.Remove(config[i * 3 + 1]);
                        PublicData.currentVar[config[i * 3 + 1]] = "-10000";
                    }
                    PublicData.loopReset.AddCurrentPosition();
                    return false;
                }



                if (!flagVarInit)
                {
                    loops.arrayIndex = new int[start.Length];

                    for (int m = 0; m < start.Length; m++)
                    {
                        double current = start[m];

                        double k_times = 0;
                        // Each counter's remaining count is the number of unit steps from start to
                        // end; start 1 and end 5 on an increasing loop give 4. This count is also
                        // published as name_MaxIndex.
                        while (!(loops.IsInc && current >= finish[m] || !loops.IsInc && current <= finish[m]))
                        {
                            if (loops.IsInc) current = current + 1; else current--;
                            k_times++;
                        }
                        loops.arrayIndex[m] = (int)k_times;
                        PublicData.currentVar[config[m * 3 + 1] + "_MaxIndex"] = (int)k_times + "";
                    }
                    bool flagStepSize = false;
                    i = (config.Length - 2) / 3;
                    // A lowercase "step" item right after the last full triple introduces a step
                    // in the next item. With one counter, item 5 is checked and item 6 holds the
                    // step.
                    if (config.Length > (config.Length - 2) / 3 * 3 + 2)                          
                    {
                        if (config[(config.Length - 2) / 3 * 3 + 2] == "step")
                        {
                            flagStepSize = true;
                        }
                    }
                    if (flagStepSize)
                    {
                        string stepsize = config[(config.Length - 2) / 3 * 3 + 3];
                        double increment;
                        // Only a step that does not parse as a plain number is handled here. It is
                        // split on commas, each item is evaluated, and the sign of the first item
                        // sets the direction.
                        if (!Double.TryParse(stepsize, out increment))
                        {
                            string stepstring1 = CodeParse.AlgorithmHelper.PreProcessForExpression(stepsize, ',');
                            Expression step_exp = new Expression(stepstring1);
                            int itemCount = (int)step_exp.Count();
                            double[] range = new double[itemCount];
                            for (int j = 0; j < itemCount; j++)
                            {
                                range[j] = step_exp.Item(j + 1).Value();
                            }
                            loops.IsInc = range[0] < 0 ? false : true;
                            double k_times = 0;
                            for (k = 0; k < range.Length; k++)
                            {
                                double current = start[k];
                                // Example: start 0, end 5 and step 2 count 0, 2, 4, 6, which is 3
                                // steps. k_times is declared outside the counter loop, so the
                                // counts add up across counters.
                                while (!(loops.IsInc && current >= finish[k] || !loops.IsInc && current <= finish[k]))
                                {
                                    if (loops.IsInc) current += range[k];
                                    else current -= range[k];
                                    k_times++;
                                }
                                loops.arrayIndex[k] = (int)k_times;
                                PublicData.currentVar[config[i] + "_MaxIndex"] = (int)k_times + "";
                            }
                            // EndFor later splits this preprocessed step string on spaces and
                            // applies it on each pass.
                            loops._StepSize = stepstring1;

                        }
                    }
                }


            }
            else
            {
                // With two or fewer items there are no counters. An enclosing For entry on the
                // stack moves one nesting level deeper, and whileCount becomes the single
                // remaining-count slot.
                var tmp_for = parsecs.loopStack.Peek();
                if (tmp_for is Loops)
                {
                    var tmp_loop = tmp_for as Loops;
                    if (tmp_loop.Name == "For")
                    {
                        tmp_loop.iLastLogicNest = parsecs.iLastLogicNest + 1;
                    }
                }
                loops.arrayIndex = new int[1];
                loops.arrayIndex[0] = loops.whileCount;
            }

      
            // Reaching this point means the loop runs; EndFor peeks at this entry and pops it.
            parsecs.loopStack.Push(loops);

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

        public override string PluginName { get { return CodeParse.Supper_Language.GetLanguageInfo("PluginName_For", ""); } }


        public override string ExpressionReg { get { return ParameterConfig.StringHelper.GetExpressionReg(@"Command:""For"""); } }

        public override bool Check()
        {
            return true;
        }

        public override string Intro
        {
            get
            {
                return CodeParse.Supper_Language.GetLanguageInfo("For_Help", "定义循环指令 :");

            }
        }

    }
}
