/*
 * Static helpers for script commands: splitting parameter lists, directory and file checks, red
 * warnings and variable substitution. Supper_Language is a language lookup that returns the
 * caller's built-in text as it is.
 */
using System.IO;
using System.Linq;
using System.Drawing;

namespace CR_Plugin.CodeParse
{
    public static class AlgorithmHelper
    {
        /// <summary>
        /// 按分隔符拆分,去掉两端空白与空项
        /// </summary>
        public static string[] Explain_CRSequence_Single_Paramter(string text, char separator)
        {
            // Example: " a ; ; b " with ';' gives ["a", "b"]. Items that are empty after trimming
            // are dropped, so an empty input gives an empty array.
            return text.Split(separator).Select(s => s.Trim()).Where(s => s != "").ToArray();
        }

        public static bool CR_IsDirectory(string path)
        {
            return Directory.Exists(path);
        }

        /// <summary>
        /// 红色警告
        /// </summary>
        public static void CR_WarningDialog(string message)
        {
            FormOP.LogFormCall.SetLogToFormEx(message, Color.Red);
        }

        /// <summary>
        /// 替换变量,按逗号拆分后用分隔符连接
        /// </summary>
        public static string PreProcessForExpression(string text, char separator)
        {
            // Variables are substituted before splitting, so commas inside a variable's value also
            // become separators. Example: with {x} = "1,2", "{x},3" and ';' gives "1;2;3".
            return string.Join(separator.ToString(), PublicData.ProcessedVarStruct.SubstituteVar(text).Split(','));
        }

        public static void CheckPathValidate(string path)
        {
            if (!File.Exists(path))
            {
                // GetLanguageInfo ignores the key, so the exception message is the Chinese
                // fallback text followed by the path.
                throw new FileNotFoundException(Supper_Language.GetLanguageInfo("FileNotFound", "文件不存在: ") + path, path);
            }
        }
    }

    /// <summary>
    /// 多语言文本,只带内置的中文
    /// </summary>
    public static class Supper_Language
    {
        public static string GetLanguageInfo(string key, string text)
        {
            // The key plays no part; the fallback text is the result.
            return text;
        }
    }
}
