namespace SelneNo.FileFormats.Emf.Emf.Consts
{
    /// <summary>
    /// Identifiers of EMF public comments, as the EMF format gives them.
    /// </summary>
    public enum EmfEmrComment
    {
        EMR_COMMENT_WINDOWS_METAFILE = unchecked((int)0x80000001),
        EMR_COMMENT_BEGINGROUP = 0x00000002,
        EMR_BEGINGROUP = 0x00000002,
        EMR_COMMENT_ENDGROUP = 0x00000003,
        EMR_COMMENT_MULTIFORMATS = 0x40000004,
        EMR_MULTIFORMATS = 0x40000004,
        EMR_COMMENT_UNICODE_STRING = 0x00000040,
        EMR_COMMENT_UNICODE_END = 0x00000080
    }
}
