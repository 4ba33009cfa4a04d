namespace TTManager.Task
{
    public class NotifTask
    {
    }
}
