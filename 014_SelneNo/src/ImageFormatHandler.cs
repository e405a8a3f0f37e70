/*
 * Base for image format handlers. CanLoad builds a fresh loader through CreateHandler on every
 * call and passes the question to it. DetectFormat ignores the stream and returns the first
 * supported format, or Unknown if the list is empty.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.CompilerServices;
using SelneNo;

[Tag]
internal abstract class ImageFormatHandler : ImageFormatBase, IImageFormat
{
    ///<inheritdoc/>
    [SpecialName]
    public abstract List<FileFormat> SupportedFormats();
    ///<inheritdoc/>
    public abstract IRawImageLoader CreateHandler();
    ///<inheritdoc/>
    public bool CanLoad(StreamContainer src, ExportSettings2 options)
    {
        return this.CreateHandler().CanLoad(src, options);
    }
    ///<inheritdoc/>
    public virtual FileFormat DetectFormat(Stream stream)
    {
        return (this.SupportedFormats().Count > 0) ? this.SupportedFormats()[0] : SelneNo.FileFormat.Unknown;
    }
}
