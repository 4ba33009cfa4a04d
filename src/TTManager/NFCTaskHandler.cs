/*
 * Task handler for NFCTask. Both callbacks throw NotSupportedException, so neither
 * connection-state changes nor incoming JSON are processed.
 */
using System;
using TTManager;
using TTManager.Task;

namespace QuavaTor.TTManager
{
    public class NFCTaskHandler : ITaskHandler<NFCTask>
    {
        public void ChangeConnectState(NFCTask taskData, TaskState connectState)
        {
            throw new NotSupportedException();
        }

        public void TaskReceiveMessage(NFCTask taskData, string json)
        {
            throw new NotSupportedException();
        }
    }
}
