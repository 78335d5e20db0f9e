/*
 * Loads values into the shared variable table from a source chosen by the first configuration
 * word: function-call arguments, literal name/value pairs, a CSV or Excel column, or a property of
 * a form control. The spreadsheet forms can instead move the current command line, by a row offset
 * or by a cell's row number. Spreadsheet failures show a warning, record the position with
 * loopReset and return false. Other failures set LastError. ShowConfigDialog lets the user pick a
 * spreadsheet file and rewrites the command text around it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace CR_Plugin
{
    public class LoadObj : CrazyRobotInterface.CRPlugin
    {
        public override string GetHelp
        {
            get { return @" "; }
        }

        public override string ExpressionReg { get { return ParameterConfig.StringHelper.GetExpressionReg(@"Command:""Load.."""); } }
        public override string PluginName { get { return CodeParse.Supper_Language.GetLanguageInfo("PluginName_LoadObj", ""); } }
        public override string Intro
        {
            get
            {
                return CodeParse.Supper_Language.GetLanguageInfo("LoadObj_Help", "获取函数调用参数 :");

            }
        }

        protected override bool Process()
        {
            OK = true;
            //获得配置项
            string[] config = CodeParse.AlgorithmHelper.Explain_CRSequence_Single_Paramter((string)PublicData.parameters[0], ' ');
            // Load.Func resolves each argument after the keyword as an array variable. It stores
            // the result under the name at the same position in the comma-separated second
            // parameter, with "{}" removed. Position 0 of that name list is not used.
            if (config[0] == "Load.Func")
            {
                string[] varFormat = ((string)PublicData.parameters[1]).Split(',');
                // Example: arguments "5 x" with names "f,a{},b{}" set a to the resolved "5" and b
                // to the resolved "x". The name list needs at least as many entries as there are
                // configuration items.
                for (int cnt = 1; cnt < config.Length; cnt++)
                {
                    config[cnt] = PublicData.ProcessedVarStruct.ProcessArrayVar(config[cnt]);
                    PublicData.currentVar.Remove(varFormat[cnt].Replace("{}", "").Trim());
                    PublicData.currentVar[varFormat[cnt].Replace("{}", "").Trim()] = config[cnt];
                }
                OK = true;
                return true;
            }
            else if (config[0] == "Load.SysUsr")
            {
                // Load.SysUsr reads the items after the keyword as name, value pairs, so their
                // count must be even.
                for (int cnt = 1; cnt < config.Length; cnt = cnt + 2)
                {
                    PublicData.currentVar.Remove(config[cnt]);
                    PublicData.currentVar[config[cnt]] = config[cnt + 1];




                }
                OK = true;
                return true;
            }
            else if (config[0] == "Load.CSV")
            {
                // The second parameter, minus its first nine characters, is split on "=" into a
                // key and a file path. The path goes through variable substitution and is checked
                // before use.
                string[] file = CodeParse.AlgorithmHelper.Explain_CRSequence_Single_Paramter(((string)PublicData.parameters[1]).Substring(9), '=');
                string filePath = PublicData.ProcessedVarStruct.ProcessCommonVar(file[1], ' ', true);
                CodeParse.AlgorithmHelper.CheckPathValidate(filePath);

                if (file.Count() == 2)
                {
                    var csvfile = BellaRen.ExportExcel.CSV.ParseLines(filePath);
                    var groups = csvfile.GroupBy(c => c.KeyText);

                    //是否跳转到指定位置 key=0,500
                    if (config.Length == 6)
                    {
                        // With six configuration items, config[2] names a key group and config[5]
                        // an offset. If a cell in that group has an address minus the offset equal
                        // to the current line, the command ends early with CodeLine unchanged.
                        string skip = config[2];
                        int point = Convert.ToInt32(config[5]);

                        var result = groups.Where(c => c.Key == skip).FirstOrDefault();

                        if (result != null)
                        {
                            foreach (var item in result)
                            {
                                if (PublicData.CodeLine == item.CellAddress - point)
                                {
                                    PublicData.CodeLine = item.CellAddress - point;
                                    OK = true;
                                    return true;
                                }
                            }
                        }
                    }
                }
                    // These lines run whether or not the split gave two parts. The file is parsed
                    // again, and the group whose key equals the first part of the split is loaded.
                    var csvfile2 = BellaRen.ExportExcel.CSV.ParseLines(filePath);
                    var groups2 = csvfile2.GroupBy(c => c.KeyText);

                    var result2 = groups2.Where(c => c.Key == file[0]).FirstOrDefault();
                    if (result2 != null)
                    {
                        string varname = PublicData.ProcessedVarStruct.ProcessCommonVar(file[0]);
                        PublicData.currentVar.Remove(varname);
                        // The _TOTAL variable holds the sum of the cell addresses, not of the cell
                        // values. Cells at addresses 2 and 5 give "7", and name_2 and name_5 hold
                        // their values.
                        int sum = result2.Sum(c => c.CellAddress);

                        PublicData.currentVar.Remove(varname + "_TOTAL");
                        PublicData.currentVar[varname + "_TOTAL"] = sum + "";
                        foreach (var item in result2)
                        {
                            PublicData.currentVar.Remove(varname + "_" + item.CellAddress);
                            PublicData.currentVar[varname + "_" + item.CellAddress] = item.CellValue;
                        }
                    }
                    else
                    {
                        // A missing key shows a warning and records the position with loopReset
                        // before returning false.
                        string notFindKey = CodeParse.Supper_Language.GetLanguageInfo("NotFindKey", "Key表达式解析错误!");
                        CodeParse.AlgorithmHelper.CR_WarningDialog(notFindKey);
                        PublicData.loopReset.AddCurrentPosition();
                        return false;

                    }

                    //excel.Row=1表达式表示 当前excel忽略最高行为Key列的行
                    OK = true;
                    return true;
                }
            
            else if (config[0] == "Load.Excel")
            {
                // Load.Excel reads the first sheet into a flat cell list and groups it by column
                // letter. Otherwise it follows the Load.CSV steps, using row numbers where CSV
                // uses cell addresses.
                string[] file = CodeParse.AlgorithmHelper.Explain_CRSequence_Single_Paramter(((string)PublicData.parameters[1]).Substring(10), '=');
                string filePath = PublicData.ProcessedVarStruct.ProcessCommonVar(file[1], ' ', true);
                CodeParse.AlgorithmHelper.CheckPathValidate(filePath);

                if (file.Count() == 2)
                {
                    


                    var excelData = BellaRen.ExportExcel.Excel.DataSetToCellList(BellaRen.ExportExcel.Excel.GetData(filePath, 0));
                
                    if (config.Length == 6)
                    {
                        string skip = config[2];
                        int point = Convert.ToInt32(config[5]);

                        var result = excelData.Where(c => c.ColLetter == skip);
                        if (result != null)
                        {
                            foreach (var item in result)
                            {
                                if (PublicData.CodeLine == item.RowID - point)
                                {
                                    PublicData.CodeLine = item.RowID - point;
                                    OK = true;
                                    return true;
                                }
                            }
                        }
                    }

                    var groups = excelData.GroupBy(c => c.ColLetter);

                    var result2 = groups.Where(c => c.Key == file[0]).FirstOrDefault();
                    if (result2 != null)
                    {
                        string varname = PublicData.ProcessedVarStruct.ProcessCommonVar(file[0]);
                        PublicData.currentVar.Remove(varname);
                        int sum = result2.Sum(c => c.RowID);

                        PublicData.currentVar.Remove(varname + "_TOTAL");
                        PublicData.currentVar[varname + "_TOTAL"] = sum + "";
                        foreach (var item in result2)
                        {
                            PublicData.currentVar.Remove(varname + "_" + item.RowID);
                            PublicData.currentVar[varname + "_" + item.RowID] = item.CellValue;
                        }
                    }
                    else
                    {
                        string notFindKey = CodeParse.Supper_Language.GetLanguageInfo("NotFindKey", "Key表达式解析错误!");
                        CodeParse.AlgorithmHelper.CR_WarningDialog(notFindKey);
                        PublicData.loopReset.AddCurrentPosition();
                        return false;

                    }


                    //excel file=path1.excel.key=D.Row=1表达式表示 当前excel忽略最高行为关键列的行


                    OK = true;
                    return true;
                }



                // When the split did not give two parts, seven items select a jump. config[2] is
                // the key, config[4] the row and config[5] the column, and the row and column are
                // resolved as variables first.
                if (config.Length == 7)
                {
                    string key = config[2];
                    int col = Convert.ToInt32(PublicData.ProcessedVarStruct.ProcessCommonVar(config[5]));
                    int row = Convert.ToInt32(PublicData.ProcessedVarStruct.ProcessCommonVar(config[4]));

                    // For a CSV file, the current line moves forward by the row value when the key
                    // group exists and holds at least col cells.
                    if (filePath.ToLower().EndsWith(".csv"))
                    {
                        var csvfile = BellaRen.ExportExcel.CSV.ParseLines(filePath);
                        var groups = csvfile.GroupBy(c => c.KeyText);
                        var result = groups.Where(c => c.Key == key).FirstOrDefault();
                        if (result != null && col > 0 && result.Count() >= col)
                        {
                            PublicData.CodeLine += row;
                            OK = true;
                            return true;
                        }
                        else
                        {
                            string notFindKey = CodeParse.Supper_Language.GetLanguageInfo("NotFindKey", "Key表达式解析错误!");
                            CodeParse.AlgorithmHelper.CR_WarningDialog(notFindKey);
                            PublicData.loopReset.AddCurrentPosition();
                            return false;
                        }
                    }
                    else
                    {
                        var groups = BellaRen.ExportExcel.Excel.DataSetToCellList(BellaRen.ExportExcel.Excel.GetData(filePath, 0)).ToList().GroupBy(c => c.ColLetter);

                        var result = groups.Where(c => c.Key == key).FirstOrDefault();

                        // For a workbook, the row value picks the row-th cell of the key column,
                        // counted from 1, and the current line moves forward by that cell's row
                        // number. Row 3 takes the third cell; if its row number is 7, the line
                        // advances by 7.
                        if (result != null && col > 0 && result.Count() >= row)
                        {
                            var cell = result.ElementAt(row - 1);

                            PublicData.CodeLine += cell.RowID;
                            OK = true;
                            return true;

                        }
                        else
                        {
                            string notFindKey = CodeParse.Supper_Language.GetLanguageInfo("NotFindKey", "Key表达式解析错误!");
                            CodeParse.AlgorithmHelper.CR_WarningDialog(notFindKey);
                            PublicData.loopReset.AddCurrentPosition();
                            return false;
                        }
                    }

                }

            }

            else if (config[0] == "FormThis")
            {
                // FormThis takes the form, the control and the property to read from config[1] to
                // config[3].
                string Forms = config[1], Item = config[2], Property = config[3];
                string ItemType = UImateRobot.UImateRobotAdapter.GetItemType(Forms, Item);
                if (ItemType != "Label")
                {
                    switch (Property)
                    {
                        case "Text":
                            // "Text" writes the value under both the control name and name.Text.
                            PublicData.currentVar[Item] = (string)UImateRobot.UImateRobotAdapter.InvokeControl(Forms, Item, "Text");
                            PublicData.currentVar[Item + ".Text"] = (string)UImateRobot.UImateRobotAdapter.InvokeControl(Forms, Item, "Text");
                            OK = true;
                            return true;
                        // "Value" writes under "Result" and also under name.Text, so name.Text
                        // holds whichever property was read last.
                        case "Value": PublicData.currentVar["Result"] = (string)UImateRobot.UImateRobotAdapter.InvokeControl(Forms, Item, "Value");
                            PublicData.currentVar[Item + ".Text"] = (string)UImateRobot.UImateRobotAdapter.InvokeControl(Forms, Item, "Value");
                            OK = true;
                            return true;

                        default: OK = false;
                            LastError = CodeParse.Supper_Language.GetLanguageInfo("LoadObj_NoExsitProperty", "属性不存在");
                            return false;

                    }
                }





            }
            // Reached by unknown keywords, by Load.Excel when the split gave neither two parts nor
            // seven items, and by FormThis on a Label control.
            OK = false;
            LastError = CodeParse.Supper_Language.GetLanguageInfo("LoadObj_UnknowType", "未知的配置项");
            return false;


        }

        public override void StopChild()
        {
        }

        public override string ShowConfigDialog(string[] InputElement, string m_CommandLine)
        {
            // Takes everything after the "Load.<word>" prefix and its spaces from the command line
            // and splits it on spaces; CodeArray[0] then picks the dialog.
            string RegResult = Supper_Data.Cr_GetCodeData(m_CommandLine, @"^Load.[a-zA-Z]+[ ]+(.*)$", 1);
            string[] CodeArray = CodeParse.AlgorithmHelper.Explain_CRSequence_Single_Paramter(RegResult, ' ');
            switch (CodeArray[0])
            {
                case "Load.Excel":
                    {
                        // Both branches inside return on the first pass, so the loop never
                        // repeats.
                        while (true)
                        {
                            Microsoft.Win32.OpenFileDialog openFileDialog1 = new Microsoft.Win32.OpenFileDialog();
                            openFileDialog1.Filter = "All Excel(*.xlsx)|*.xlsx|All Excel(*.xls)|*.xls|All CSV(*.csv)|*.csv";//设置要选择的文件的类型

                            if (openFileDialog1.ShowDialog() == true)
                            {
                                string fileName = openFileDialog1.FileName;
                                // The text returned by FileInfoOP.GetStrPatch is removed from the
                                // full path, and the remaining name is quoted after "path1.".
                                fileName = fileName.Replace(FileInfoOP.GetStrPatch(fileName), "");
                                fileName = "path1." + "\"" + fileName + "\"";
                                CodeArray[1] = fileName;
                                // The rebuilt command keeps items 3 to 5 of the old one as its
                                // .Key, .Row and .Col values, so CodeArray needs at least six
                                // items. Cr_CommandReplace swaps the command in for
                                // InputElement[0], and null is returned. A cancelled dialog
                                // returns "@", the value every plugin here returns when nothing
                                // changes.
                                string Command_File = CodeArray[0] + " " + CodeArray[1] + " .Key=" + CodeArray[3] + " .Row=" + CodeArray[4] + " .Col=" + CodeArray[5];
                                Supper_Data.Cr_CommandReplace(InputElement[0], Command_File);
                                return null;
                            }
                            else return "@";
                        }
                    }
                case "Load.CSV":
                    {
                        while (true)
                        {
                            Microsoft.Win32.OpenFileDialog openFileDialog1 = new Microsoft.Win32.OpenFileDialog();
                            // The CSV case repeats the Excel steps with a filter that shows only
                            // CSV files.
                            openFileDialog1.Filter = "All CSV(*.csv)|*.csv";//设置要选择的文件的类型

                            if (openFileDialog1.ShowDialog() == true)
                            {
                                string fileName = openFileDialog1.FileName;
                                fileName = fileName.Replace(FileInfoOP.GetStrPatch(fileName), "");
                                fileName = "path1." + "\"" + fileName + "\"";
                                CodeArray[1] = fileName;
                                string Command_File = CodeArray[0] + " " + CodeArray[1] + " .Key=" + CodeArray[3] + " .Row=" + CodeArray[4] + " .Col=" + CodeArray[5];
                                Supper_Data.Cr_CommandReplace(InputElement[0], Command_File);
                                return null;
                            }
                            else return "@";
                        }
                    }
                default: return "@";
            }
        }

        public override bool Check()
        {
            return true;
        }
    }
}
