// 计费开关编号（GameCore.isRed）
public class RedPointDatamanager
{
    /// <summary>
    /// Plain int constants rather than an enum; Shop is 0.
    /// </summary>
    public static class RedType
    {
        public const int Shop = 0;
    }
}
