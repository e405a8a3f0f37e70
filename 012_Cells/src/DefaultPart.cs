internal sealed class DefaultPart : LabelBase
{
    internal bool HasChanges;

    /// <summary>
    /// 初始化 <seealso cref="DefaultPart"/> 类的新实例。
    /// </summary>
    public DefaultPart()
    {
        // The label text is set once at construction.
        aywx = StringPool.Lookup(-187953659);
    }
}
