/*
 * Splits an If line into the left expression, the operator and the right expression, skipping the
 * command word in front.
 */
using System.Text.RegularExpressions;

namespace CR_Plugin.CodeParse
{
    /// <summary>
    /// 拆分If语句: 命令之后的左表达式、运算符(== =~ ^=)、右表达式
    /// </summary>
    public static class ExpressionHelper
    {
        private static Match Split(string text)
        {
            // Example: "If {a} == 3" gives "{a}", "==" and "3". When nothing matches, all three
            // groups are empty strings. Each getter runs the match again.
            return Regex.Match(text, @"^\s*\S+\s*(.*?)\s*(==|=~|\^=)\s*(.*)$");
        }

        public static string GetLeftExpression(string text)
        {
            return Split(text).Groups[1].Value;
        }

        public static string GetOpType(string text)
        {
            return Split(text).Groups[2].Value;
        }

        public static string GetRightExpression(string text)
        {
            return Split(text).Groups[3].Value;
        }
    }
}
