/*
 * Task handler for NSDTask. Both the state-change and message callbacks throw
 * NotSupportedException whenever they are called.
 */
using System;
using TTManager;
using TTManager.Task;

namespace QuavaTor.TTManager
{
    public class NSDTaskHandler : ITaskHandler<NSDTask>
    {
        public void ChangeConnectState(NSDTask taskData, TaskState connectState)
        {
            throw new NotSupportedException();
        }

        public void TaskReceiveMessage(NSDTask taskData, string json)
        {
            throw new NotSupportedException();
        }
    }
}
