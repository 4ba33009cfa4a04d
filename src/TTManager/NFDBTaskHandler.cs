/*
 * Task handler for P2PTask. Its two callbacks both throw NotSupportedException, so any task routed
 * here raises an exception.
 */
using System;
using TTManager;
using TTManager.Task;

namespace QuavaTor.TTManager
{
    public class NFDBTaskHandler : ITaskHandler<P2PTask>
    {
        public void ChangeConnectState(P2PTask taskData, TaskState connectState)
        {
            throw new NotSupportedException();
        }

        public void TaskReceiveMessage(P2PTask taskData, string json)
        {
            throw new NotSupportedException();
        }
    }
}
