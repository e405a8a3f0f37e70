using System;

/// <summary>
/// Load error type; both constructors pass their arguments straight to ImageErrorException
/// unchanged.
/// </summary>
internal sealed class PsdLoadException2 : ImageErrorException
{
   
    /// <summary>
    /// Initializes a new instance of the <see cref="PsdLoadException2"/> class.
    /// </summary>
    /// <param name="message">The message.</param>
    public PsdLoadException2(string message)
        : base(message)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="PsdLoadException2"/> class.
    /// </summary>
    /// <param name="message">The message.</param>
    /// <param name="innerException">The inner exception.</param>
    public PsdLoadException2(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}
