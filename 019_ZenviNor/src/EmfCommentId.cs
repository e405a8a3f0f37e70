/// <summary>
/// EMF comment identifiers stored as uint so values with the high bit set fit.
/// </summary>
internal enum EmfCommentId:uint{EMR_COMMENT_WINDOWS_METAFILE=0x80000001,EMR_COMMENT_BEGINGROUP=0x00000002,EMR_COMMENT_ENDGROUP=0x00000003,EMR_COMMENT_MULTIFORMATS=0x40000004,EMR_COMMENT_UNICODE_STRING=0x00000040,EMR_COMMENT_UNICODE_END=0x00000080}
