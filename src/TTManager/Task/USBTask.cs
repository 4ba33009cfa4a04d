namespace TTManager.Task
{
    public class USBTask
    {
    }
}
