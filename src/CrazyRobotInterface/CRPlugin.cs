/*
 * Abstract base for script commands. ParseCS gives each script line its own instance, so
 * per-instance fields such as SyntaxGroupString and ParentPlugin belong to that line. The static
 * InputElement and parsecs are shared and overwritten before each line runs. An empty
 * ExpressionReg means the command is found by its PluginName prefix; otherwise it is found by
 * regex.
 */
using System;

namespace CrazyRobotInterface
{
    /// <summary>
    /// 插件基类,脚本的每一个命令都是它的一个子类
    /// </summary>
    public abstract class CRPlugin
    {
        /// <summary>
        /// 当前行的命令与其余部分
        /// </summary>
        public static string[] InputElement = new string[0];

        /// <summary>
        /// 正在执行脚本的解析器
        /// </summary>
        public static CR_Plugin.CodeParse.ParseCS parsecs;

        public bool OK;

        /// <summary>
        /// ParseCS prints this text when the line's step fails.
        /// </summary>
        public string LastError;

        /// <summary>
        /// 表达式匹配到的分组1..n
        /// </summary>
        public string[] SyntaxGroupString = new string[0];

        /// <summary>
        /// 包含本行的最内层循环
        /// </summary>
        public CRPlugin ParentPlugin;

        protected CRPlugin m_ProcessPlugin;

        public abstract string GetHelp { get; }

        public abstract string ExpressionReg { get; }

        public abstract string PluginName { get; }

        public abstract string Intro { get; }

        /// <summary>
        /// ParseCS calls this first and runs the plugin only if it returns true.
        /// </summary>
        public abstract bool Check();

        public abstract string ShowConfigDialog(string[] InputElement, string m_CommandLine);

        public abstract void StopChild();

        protected abstract bool Process();

        /// <summary>
        /// 执行插件
        /// </summary>
        public bool Run()
        {
            m_ProcessPlugin = this;
            return Process();
        }

        /// <summary>
        /// 毫秒数限制在0到一小时之间
        /// </summary>
        public int ConvertTimeMilisec2Hour(long ms)
        {
            // Example: -5 gives 0, and 5000000 gives 3600000. The clamped value always fits in an
            // int.
            return (int)Math.Max(0, Math.Min(ms, 3600000));
        }
    }
}
