namespace File2Png
{
    /// <summary>
    /// Each member names a source document type that the converter can tell apart.
    /// </summary>
    public enum EType
    {
        eWord,
        eExecl,
        ePpt,
        eProject,
        eViso,
        eEmail,
        /// <summary>
        /// eUnKnown marks input that matches none of the types above.
        /// </summary>
        eUnKnown,
    }
    /// <summary>
    /// 待转换文件信息
    /// </summary>
    struct SFile
    {
        /// <summary>
        /// 文件名
        /// </summary>
        public string file;
        /// <summary>
        /// 保存名
        /// </summary>
        public string img;
        /// <summary>
        /// 可以验证MD5Key，不做文件转换
        /// </summary>
        public long sign;
        /// <summary>
        /// 宽度
        /// </summary>
        public int w;
        /// <summary>
        /// 高度
        /// </summary>
        public int h;
    }
}
