/*
 * A fixed command regex and a lenient text-to-number conversion used by condition checks.
 */
using System.Globalization;

namespace CrazyRobotPlugins.CrazyRobotTools
{
    /// <summary>
    /// 内置命令的正则表达式
    /// </summary>
    public static class RobotReg
    {
        /// <summary>
        /// Case-sensitive: only "stopme" with optional surrounding whitespace matches.
        /// </summary>
        public const string stopMe = @"^\s*stopme\s*$";
    }

    public static class DbExpressionParser
    {
        /// <summary>
        /// 文本转为整数,不是数字时为0
        /// </summary>
        public static long ConvertToLong(string text)
        {
            double value;
            // NumberStyles.Any also accepts signs, thousands separators and exponents. The cast
            // truncates toward zero, so "3.9" gives 3 and "-3.9" gives -3.
            return double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out value) ? (long)value : 0;
        }
    }
}
