/*
 * Wraps one object that may implement both IImageFormatInstance and IRedactor, routing OpenStream
 * and RedactRegions to the redactor view and EditArea to the image format view.
 */
using System.Diagnostics;
using System.Drawing;
using System.IO;
using GalnoRas.Redaction;
using GalnoRas.Redaction.Integration;
using GalnoRas.Redaction.Redactions;

/// <summary>
/// Exposes an image format instance and its redactor through one object.
/// </summary>
internal sealed class ImageFormatInstanceWrapper : IImageFormatInstance, IRedactor
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IImageFormatInstance imageFormatInstance;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly IRedactor redactor;

    public ImageFormatInstanceWrapper(IImageFormatInstance instance)
    {
        imageFormatInstance = instance;
        // Null when the instance does not implement IRedactor, in which case OpenStream and
        // RedactRegions throw NullReferenceException.
        redactor = instance as IRedactor;
    }

    public ImageFormatInstanceWrapper(IRedactor instance)
    {
        redactor = instance;
        // Likewise null when the instance is not an IImageFormatInstance, and EditArea then throws
        // NullReferenceException.
        imageFormatInstance = instance as IImageFormatInstance;
    }

    public Stream OpenStream()
    {
        return redactor.OpenStream();
    }

    public RedactionResult RedactRegions(Rectangle[] regions, Color color)
    {
        return redactor.RedactRegions(regions, color);
    }

    public RedactionResult EditArea(Point topLeft, RegionReplacementOptions options)
    {
        return imageFormatInstance.EditArea(topLeft, options);
    }
}
