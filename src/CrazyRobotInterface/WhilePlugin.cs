/*
 * Base for loop commands. ParseCS resets Count and IsBroken when the While line is reached, counts
 * passes against MaxCount at EndWhile, and leaves the loop right after the line on which
 * BreakWhile was called.
 */
namespace CrazyRobotInterface
{
    /// <summary>
    /// 循环插件基类,BreakWhile据此跳出循环
    /// </summary>
    public abstract class WhilePlugin : CRPlugin
    {
        public int MaxCount = 1000;

        public int Count;

        public bool IsBroken;

        public WhilePlugin()
        {
            // FindPlugin replaces these defaults for subclasses matched by regex.
            SyntaxGroupString = new string[] { "", "", "", "", "While", "WhileLoop" };
        }

        /// <summary>
        /// 跳出循环
        /// </summary>
        public void BreakWhile()
        {
            IsBroken = true;
        }
    }
}
