/*
 * Global mutable state shared by the parser and the plugins. Each ParseCS.Run resets CodeLine and
 * the command list and replaces currentVar, JumpCommand and loopReset. ProcessedVarStruct and
 * AuthInfo are kept across runs. All fields are static, so runs at the same time share them.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace CR_Plugin
{
    /// <summary>
    /// 脚本运行时的公共数据
    /// </summary>
    public static class PublicData
    {
        /// <summary>
        /// 当前行号,从0开始
        /// </summary>
        public static int CodeLine;

        public static string[] CR_Command_List = new string[0];

        /// <summary>
        /// [0] " | "之前的部分,[1] 之后的部分(没有" | "时为整行)
        /// </summary>
        public static ArrayList parameters = new ArrayList();

        /// <summary>
        /// 变量表
        /// </summary>
        public static Hashtable currentVar = new Hashtable();

        public static Hashtable JumpCommand = new Hashtable();

        public static LoopReset loopReset = new LoopReset();

        public static ProcessedVarStruct ProcessedVarStruct = new ProcessedVarStruct();

        public static AuthInfo AuthInfo = new AuthInfo();
    }

    /// <summary>
    /// 记录返回假时要跳过代码块的行
    /// </summary>
    public class LoopReset
    {
        public List<int> Positions = new List<int>();

        public void AddCurrentPosition()
        {
            // During a plugin's own Check or Run, this equals the line being executed. Step
            // removes the entry and treats a false result as "skip the block" instead of an error.
            Positions.Add(PublicData.CodeLine);
        }
    }

    /// <summary>
    /// 调用者的身份与标签
    /// </summary>
    public class AuthInfo
    {
        public string UserID = "";

        /// <summary>
        /// 标签名 -> 值
        /// </summary>
        public Hashtable Tags = new Hashtable();

        public ICollection TagList { get { return Tags.Keys; } }

        /// <summary>
        /// 把用户名与它的标签写入变量表
        /// </summary>
        public void GetTag(string name, ref Hashtable vars)
        {
            // Example: name "user" and tag "role" set vars["user"] to the user ID and
            // vars["user.role"] to the tag value.
            vars[name] = UserID;
            foreach (string tag in TagList)
            {
                vars[name + "." + tag] = Tags[tag];
            }
        }
    }

    /// <summary>
    /// 变量替换: {name}替换为变量值,未知的变量保持原样
    /// </summary>
    public class ProcessedVarStruct
    {
        public string SubstituteVar(string text)
        {
            // There is one pass, so values are not expanded again, and names cannot contain
            // braces. Example: with a = 5, "{a}+{b}" gives "5+{b}". A null value becomes an empty
            // string.
            return Regex.Replace(text, @"\{([^{}]+)\}", m => PublicData.currentVar.ContainsKey(m.Groups[1].Value) ? PublicData.currentVar[m.Groups[1].Value] + "" : m.Value);
        }

        public string ProcessCommonVar(string text)
        {
            return SubstituteVar(text);
        }

        public string ProcessArrayVar(string text)
        {
            return SubstituteVar(text);
        }

        /// <summary>
        /// 替换变量后截取第一个分隔符之前的部分,可去掉引号
        /// </summary>
        public string ProcessCommonVar(string text, char separator, bool trimQuotes)
        {
            // Example: "\"{a}\",x" with a = 1 and ',' gives "\"1\"", and then "1" when quotes are
            // trimmed. Trim removes every leading and trailing quote.
            string value = SubstituteVar(text).Split(separator)[0];
            return trimQuotes ? value.Trim('"') : value;
        }
    }
}
