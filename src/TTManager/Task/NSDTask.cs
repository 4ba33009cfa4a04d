namespace TTManager.Task
{
    public class NSDTask
    {
    }
}
