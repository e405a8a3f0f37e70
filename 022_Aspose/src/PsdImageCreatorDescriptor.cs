/*
 * Tells a caller whether it can build PSD output for a given options object, and if so supplies
 * the creator that does the work. Callers should check CanCreate before calling CreateInstance.
 */
using System;
using Aspose.PSD;
using Aspose.PSD.ImageOptions;

/// <summary>
///     Creator image descriptor
/// </summary>
internal sealed class PsdImageCreatorDescriptor : IImageCreatorDescriptor, IImageDescriptor
{
    /// <summary>
    ///     Gets the supporting file format.
    /// </summary>
    public FileFormat SupportedFormat => FileFormat.Psd;

    /// <summary>
    ///     Determines whether this instance can create image copy the specified options.
    /// </summary>
    /// <param name="options">The options.</param>
    /// <returns>System.Boolean.</returns>
    public bool CanCreate(ImageOptionsBase options)
    {
        // This is a type test, so null options and options that are not PSD options both give
        // false.
        return options is PsdOptions;
    }

    /// <summary>
    ///     Creates new instance of image creator.
    /// </summary>
    /// <returns>
    ///     Instance of image creator that supports given file format
    /// </returns>
    public IImageCreator CreateInstance()
    {
        return new PsdImageCreator();
    }
}
