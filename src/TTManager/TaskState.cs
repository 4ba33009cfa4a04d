namespace TTManager
{
    /// <summary>
    /// The connection state handed to ITaskHandler.ChangeConnectState.
    /// </summary>
    public enum TaskState
    {
    }
}
