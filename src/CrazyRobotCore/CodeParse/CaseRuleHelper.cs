/*
 * Evaluates conditions written as text: braced variables are replaced from PublicData.currentVar,
 * then the two sides are compared as strings, regexes or whole numbers, or one value is tested as
 * a file, a directory or an empty string. GetRuleSymbol turns one comparison into "T" or "F", and
 * CalulatePostFixExpression reads a run of such symbols that follows the loop type name.
 * LoopsParse records, in the loop's shared ForParameter, whether each Where variable equals its
 * expression.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using CrazyRobotPlugins.CrazyRobotTools;

namespace CR_Plugin.CodeParse
{
    /// <summary>
    /// 循环条件: == ~= != %= -eq -ne -gt -lt -ge -le, 后缀 -f -d -z, 没有运算符时为真
    /// </summary>
    public static class CaseRuleHelper
    {
        public static bool Evaluate(string condition)
        {
            // The left group is lazy, so the earliest operator in the text wins. At the same
            // position, the order of the alternatives decides.
            Match m = Regex.Match(condition, @"^(.*?)(==|~=|!=|%=|-eq|-ne|-gt|-lt|-ge|-le)(.*)$");
            if (m.Success)
            {
                string left = PublicData.ProcessedVarStruct.SubstituteVar(m.Groups[1].Value).Trim();
                string right = PublicData.ProcessedVarStruct.SubstituteVar(m.Groups[3].Value).Trim();
                // Both numbers are computed for every operator. Text that is not a number counts
                // as 0. Example: "{n} -gt 3" with n = 5 gives 5 > 3, which is true.
                long leftNumber = DbExpressionParser.ConvertToLong(left), rightNumber = DbExpressionParser.ConvertToLong(right);
                switch (m.Groups[2].Value)
                {
                    case "==": return left == right;
                    case "~=": return Regex.IsMatch(left, right);
                    case "!=": return !Regex.IsMatch(left, right);
                    case "%=": return left.Contains(right);
                    case "-eq": return leftNumber == rightNumber;
                    case "-ne": return leftNumber != rightNumber;
                    case "-gt": return leftNumber > rightNumber;
                    case "-lt": return leftNumber < rightNumber;
                    case "-ge": return leftNumber >= rightNumber;
                    default: return leftNumber <= rightNumber;
                }
            }
            // The greedy group takes everything before the last "-f", "-d" or "-z". For -z, an
            // unknown variable stays as "{name}" and so is not empty.
            m = Regex.Match(condition, @"^(.*)-(f|d|z)$");
            if (m.Success)
            {
                string value = PublicData.ProcessedVarStruct.SubstituteVar(m.Groups[1].Value).Trim();
                switch (m.Groups[2].Value)
                {
                    case "f": return File.Exists(value);
                    case "d": return Directory.Exists(value);
                    default: return value.Length == 0;
                }
            }
            // A condition with no operator and no suffix is true.
            return true;
        }

        /// <summary>
        /// {var} op exp 的结果: T 为真, F 为假
        /// </summary>
        public static string GetRuleSymbol(Loops loops, string op, string var, string exp)
        {
            // Example: var "i", op "-lt", exp "10" evaluates "{i}-lt10". With i = 3 the result is
            // "T".
            return Evaluate("{" + var + "}" + op + exp) ? "T" : "F";
        }

        /// <summary>
        /// 循环类型之后没有为假的条件时为真
        /// </summary>
        public static object CalulatePostFixExpression(Loops loops, string caseRule, object context)
        {
            // Example: LoopType "For" and caseRule "ForTTF" leaves "TTF", which contains an F, so
            // the result is a boxed false. caseRule must be at least as long as LoopType or
            // Substring throws.
            return !caseRule.Substring(loops.LoopType.Length).Contains("F");
        }
    }

    /// <summary>
    /// 计算For Where循环的条件: 每个变量都等于它的表达式
    /// </summary>
    public class LoopsParse
    {
        private readonly ProcessedVarStruct vars;
        private readonly Loops loops;

        public LoopsParse(ProcessedVarStruct vars, ParseCS parsecs, CrazyRobotInterface.CRPlugin plugin, Loops loops)
        {
            this.vars = vars;
            this.loops = loops;
        }

        public void Parse()
        {
            // Only the variable side is substituted. The expression is compared as literal text,
            // exactly and case-sensitively. An empty WhereLogic list stores true.
            loops.ForParameter.WhereValue[loops] = loops.ForParameter.WhereLogic.All(p => vars.SubstituteVar("{" + p.ForWhereVar + "}") == p.ForWhereExp);
        }
    }
}
