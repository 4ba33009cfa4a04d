/*
 * Task handler for NotifTask. Its state-change and message callbacks both throw
 * NotSupportedException whenever they are called.
 */
using System;
using TTManager;
using TTManager.Task;

namespace QuavaTor.TTManager
{
    public class ConnectTaskHandler : ITaskHandler<NotifTask>
    {
        public void ChangeConnectState(NotifTask taskData, TaskState connectState)
        {
            throw new NotSupportedException();
        }

        public void TaskReceiveMessage(NotifTask taskData, string json)
        {
            throw new NotSupportedException();
        }
    }
}
