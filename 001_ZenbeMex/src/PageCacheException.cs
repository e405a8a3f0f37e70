/*
 * An exception type derived from ArchiveWriteException, with the usual constructor set, including
 * the private constructor that serialization uses to rebuild an instance.
 */
using System;
using System.Runtime.Serialization;

[Serializable]
internal sealed class PageCacheException : ArchiveWriteException
{
    public PageCacheException()
    {
    }
    public PageCacheException(string message) : base(message)
    {
    }
    public PageCacheException(string message, Exception innerException) : base(message, innerException)
    {
    }
    private PageCacheException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }
}
