/*
 * Task handler for USBTask. Both callbacks throw NotSupportedException, so neither
 * connection-state changes nor incoming JSON are handled.
 */
using System;
using TTManager;
using TTManager.Task;

namespace QuavaTor.TTManager
{
    public class USBTaskHandler : ITaskHandler<USBTask>
    {
        public void ChangeConnectState(USBTask taskData, TaskState connectState)
        {
            throw new NotSupportedException();
        }

        public void TaskReceiveMessage(USBTask taskData, string json)
        {
            throw new NotSupportedException();
        }
    }
}
