namespace TTManager.Task
{
    public class NFCTask
    {
    }
}
