/*
 * Static handle to the running parser, plus the data passed in for a remote task and the script's
 * arguments. Run keeps stepping only while _client is its own ParseCS, so clearing it or starting
 * another Run stops the current script after its current line.
 */
using System;
using System.Collections;

namespace CrazyRobotInterface
{
    /// <summary>
    /// 正在运行的解析器,置空即停止运行
    /// </summary>
    public static class SafeLock
    {
        public static CR_Plugin.CodeParse.ParseCS _client;
    }

    /// <summary>
    /// 远程调用传入的任务
    /// </summary>
    [Serializable]
    public class MessageQueueObject
    {
        public string[] CommandList;

        public string UserID;

        /// <summary>
        /// 标签名 -> 值
        /// </summary>
        public Hashtable Tags = new Hashtable();
    }

    public delegate void StartDelegate(MessageQueueObject task);

    /// <summary>
    /// 脚本的命令行参数
    /// </summary>
    public static class WFL
    {
        public static string[] Args = new string[0];

        public static string GetCommandLineArg()
        {
            // With no arguments the result is an empty string.
            return string.Join(" ", Args);
        }
    }

    public static class StringArrayExtension
    {
        /// <summary>
        /// 取数组的第index项,越界时为空串
        /// </summary>
        public static string GetStringByIndex(this string[] array, int index)
        {
            // Only the upper bound is checked. A negative index still throws
            // IndexOutOfRangeException.
            return index < array.Length ? array[index] : "";
        }
    }
}
