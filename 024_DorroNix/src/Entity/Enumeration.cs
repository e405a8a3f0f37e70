namespace DorroNix.Entity
{
    /// <summary>
    /// Values follow declaration order, so inserting a member shifts the numbers of every later
    /// one.
    /// </summary>
    public enum JFileType{
        PDF,
        Word,
        Ppt,
        Excel,
        Image,
        Cad,
        Txt,
        Unknown
    }

    /// <summary>
    /// 方法的执行结果
    /// </summary>
    public enum MethodResult
    {
        /// <summary>
        /// 成功
        /// </summary>
        Success,
        /// <summary>
        /// 失败
        /// </summary>
        Fail,
        /// <summary>
        /// 被终止
        /// </summary>
        Abort,
        /// <summary>
        /// Not supported
        /// </summary>
        NotSupport
    }
}
