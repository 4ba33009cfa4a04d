/*
 * Task handler for BleScanTask. Both of its callbacks throw NotSupportedException, so any task
 * sent here raises an exception.
 */
using System;
using TTManager;
using TTManager.Task;

namespace QuavaTor.TTManager
{
    public class BleTaskHandler : ITaskHandler<BleScanTask>
    {
        public void ChangeConnectState(BleScanTask taskData, TaskState connectState)
        {
            throw new NotSupportedException();
        }

        public void TaskReceiveMessage(BleScanTask taskData, string json)
        {
            throw new NotSupportedException();
        }
    }
}
