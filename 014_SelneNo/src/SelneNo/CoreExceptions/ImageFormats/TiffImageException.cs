using SelneNo.ImageOptions;

namespace SelneNo.CoreExceptions.ImageFormats;

/// <summary>
/// The exception occurs during image decoding and whenever image options are used.
/// </summary>
public class TiffImageException : ImageException
{
    /// <summary>
    /// Options error
    /// </summary>
    private readonly TiffOptionsError _optionsError;

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffImageException"/> class.
    /// </summary>
    /// <param name="message">The error message.</param>
    /// <param name="error">The error options.</param>
    public TiffImageException(string message, TiffOptionsError error)
        : base(message)
    {
        // The message and the error are stored separately; nothing here checks that the message
        // describes this error.
        this._optionsError = error;
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="TiffImageException"/> class.
    /// </summary>
    /// <param name="error">The error options.</param>
    public TiffImageException(TiffOptionsError error)
        : base(error.ToString())
    {
        // The message is just the error's ToString() text, so callers get no extra detail beyond
        // the error value.
        this._optionsError = error;
    }

    /// <summary>
    /// Gets the error.
    /// </summary>
    /// <value>
    /// The error.
    /// </value>
    public TiffOptionsError OptionsError
    {
        get
        {
            return this._optionsError;
        }
    }
}
