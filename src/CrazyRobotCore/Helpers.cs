/*
 * Runtime support for script commands: trace output, comma-separated numeric lists, regex group
 * lookup, in-place replacement of script lines, directory extraction and variable substitution for
 * If expressions. Logging goes to standard error in the console color whose name matches the
 * requested Color. Plugin command configs are turned into regexes anchored at the start.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace CR_Plugin
{
    /// <summary>
    /// 调试输出
    /// </summary>
    public static class Exp
    {
        public static void A(params object[] values)
        {
            Trace.WriteLine(string.Join(" ", values));
        }
    }

    /// <summary>
    /// 逗号分隔的表达式列表
    /// </summary>
    public class Expression
    {
        private readonly string text;

        public Expression(string text)
        {
            this.text = text;
        }

        public int Count()
        {
            // Empty text still counts as one item.
            return text.Split(',').Length;
        }

        /// <summary>
        /// 第n项,从1开始
        /// </summary>
        public Expression Item(int n)
        {
            // An n outside 1..Count throws IndexOutOfRangeException.
            return new Expression(text.Split(',')[n - 1]);
        }

        public double Value()
        {
            // Parsing uses the invariant culture, so "1.5" reads as one and a half whatever the
            // machine's locale.
            return Convert.ToDouble(text.Trim(), CultureInfo.InvariantCulture);
        }
    }

    public static class Supper_Data
    {
        /// <summary>
        /// 取正则表达式匹配的分组
        /// </summary>
        public static string Cr_GetCodeData(string text, string regex, int group)
        {
            // When there is no match, or no such group, the result is an empty string.
            return Regex.Match(text, regex).Groups[group].Value;
        }

        /// <summary>
        /// 替换脚本中的一行
        /// </summary>
        public static void Cr_CommandReplace(string oldLine, string newLine)
        {
            // Only the first exact match of the untrimmed line is replaced. The plugins and texts
            // in ParseCS were built when Run started, so a replacement does not change which
            // plugin a line runs. This array is the same one that was passed to Run.
            int index = Array.IndexOf(PublicData.CR_Command_List, oldLine);
            if (index >= 0)
            {
                PublicData.CR_Command_List[index] = newLine;
            }
        }
    }

    public static class FileInfoOP
    {
        /// <summary>
        /// 路径的目录部分,带结尾的分隔符
        /// </summary>
        public static string GetStrPatch(string path)
        {
            // Example: "C:\dir\file.txt" gives "C:\dir\". A path ending in a separator has no file
            // name and is returned whole.
            return path.Substring(0, path.Length - Path.GetFileName(path).Length);
        }
    }

    public static class VarLocationParse
    {
        /// <summary>
        /// 替换If两边表达式中的变量
        /// </summary>
        public static logicIF RecalculateLogicIF(logicIF logic, Hashtable vars)
        {
            logicIF result = new logicIF();
            // Substitution reads PublicData.currentVar through SubstituteVar. A new object is
            // returned and the input is left as it was.
            result.leftExpStr = PublicData.ProcessedVarStruct.SubstituteVar(logic.leftExpStr);
            result.rightExpStr = PublicData.ProcessedVarStruct.SubstituteVar(logic.rightExpStr);
            result.opType = logic.opType;
            return result;
        }
    }
}

namespace CR_Plugin.FormOP
{
    /// <summary>
    /// 日志输出到标准错误,使用同名的控制台颜色
    /// </summary>
    public static class LogFormCall
    {
        public static void SetLogToFormEx(string text, Color color)
        {
            ConsoleColor consoleColor;
            // Color.Red has the name "Red", which parses as ConsoleColor.Red. A name with no
            // console color, such as "Orange", keeps the current color.
            if (Enum.TryParse(color.Name, out consoleColor))
            {
                Console.ForegroundColor = consoleColor;
            }
            Console.Error.WriteLine(text);
            Console.ResetColor();
        }

        public static void SetLogToForm(string text, Color color)
        {
            SetLogToFormEx(text, color);
        }
    }
}

namespace CR_Plugin.ParameterConfig
{
    public static class StringHelper
    {
        /// <summary>
        /// Command:"P" 转为 ^(?:P)
        /// </summary>
        public static string GetExpressionReg(string config)
        {
            // Example: Command:"Click\s+(\d+)" gives ^(?:Click\s+(\d+)). The greedy group runs to
            // the last quote. A config with no Command gives ^(?:), which matches every line.
            return "^(?:" + Regex.Match(config, "Command:\"(.*)\"").Groups[1].Value + ")";
        }
    }
}
