namespace TTManager
{
    /// <summary>
    /// Handles the work of one kind of task: its connection state changes and its messages.
    /// </summary>
    public interface ITaskHandler<T>
    {
        void ChangeConnectState(T taskData, TaskState connectState);

        void TaskReceiveMessage(T taskData, string json);
    }
}
