namespace TTManager.Task
{
    public class BleScanTask
    {
    }
}
