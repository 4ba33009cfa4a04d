namespace Velvirex.Framework.Moduel
{
    /// <summary>
    /// The phone list server's answer: flag 1 or more carries a list in ret.
    /// </summary>
    public class PhonelistModel
    {
        public int flag { get; set; }
        public PhonelistRet ret { get; set; }
    }

    public class PhonelistRet
    {
        public int dataVersion { get; set; }
    }
}
