using System;
using Aspose.PSD.CoreExceptions;

/// <summary>
/// The inner exception keeps the original cause of a load failure.
/// </summary>
internal sealed class ImageLoadException : ImageException
{
    /// <summary>
    /// Initializes a new instance of the <see cref="ImageLoadException"/> class. 
    /// </summary>
    public ImageLoadException(string message) : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ImageLoadException"/> class. 
    /// </summary>
    public ImageLoadException(string message, Exception innerException) : base(message, innerException)
    {
    }
}
