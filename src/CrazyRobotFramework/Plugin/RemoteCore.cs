/*
 * Forwards each remote Run call to the handler on the static RemoteStart event; without a
 * subscriber the task is dropped.
 */
using System;
using CrazyRobotInterface;

namespace CR_Plugin
{
    /// <summary>
    /// 远程调用中转类
    /// </summary>
    public partial class RemoteCore : MarshalByRefObject
    {
        /// <summary>
        /// 远程调用接口，让插件在设计器里执行
        /// </summary>
        public void Run(MessageQueueObject task)
        {
            if (RemoteStart != null)
            {
                RemoteStart(task);
            }
        }

        /// <summary>
        /// Static, so one subscription is shared by every instance.
        /// </summary>
        public static event StartDelegate RemoteStart;
    }
}
