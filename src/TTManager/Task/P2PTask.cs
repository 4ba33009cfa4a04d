namespace TTManager.Task
{
    public class P2PTask
    {
    }
}
