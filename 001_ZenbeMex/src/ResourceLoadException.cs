using System;
using System.Runtime.Serialization;

/// <summary>
/// Derives from InvalidOperationException, so existing handlers for that type also catch
/// resource-loading failures.
/// </summary>
[Serializable]
internal sealed class ResourceLoadException : InvalidOperationException
{
    #region Constructors

    public ResourceLoadException()
    {
    }

    public ResourceLoadException(string message) : base(message)
    {
    }

    public ResourceLoadException(string message, Exception innerException) : base(message, innerException)
    {
    }

    /// <summary>
    /// This constructor is required for the Serializable pattern, so the exception can be rebuilt
    /// from serialized data.
    /// </summary>
    protected ResourceLoadException(SerializationInfo info, StreamingContext context) : base(info, context)
    {
    }

    #endregion
}
