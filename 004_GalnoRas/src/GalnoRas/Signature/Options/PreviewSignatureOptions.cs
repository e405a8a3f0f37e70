using System.IO;
using System.Runtime.InteropServices;
using PreviewOptions = GalnoRas.Signature.Options.PreviewOptions;

namespace GalnoRas.Signature.Options;

/// <summary>
/// Specifies options that describes how to perform a preview of the signature
/// </summary>
[ComVisible(false)]
public class PreviewSignatureOptions
{
    // preview options
    private string signatureId;
    private SignOptions signOptions;
    private PreviewFormats previewFormat;
    private CreateSignatureStream createSignatureStream;
    private ReleaseSignatureStream releaseSignatureStream;

    /// <summary>
    /// Constructs an instance of the PreviewSignatureOptions class.
    /// </summary>
    /// <param name="signOptions">Required. Signature options.</param>
    /// <param name="createSignatureStream">Required. A delegate of the method to get stream for saving a signature result.</param>
    public PreviewSignatureOptions(SignOptions signOptions, CreateSignatureStream createSignatureStream)
    {
        // SignOptions is stored without a null check.
        this.SignOptions = signOptions;
        SetCreateSignatureStream(createSignatureStream);
        // The default release closes and disposes the stream returned by createSignatureStream
        // once the preview is written.
        SetReleaseSignatureStream((o, stream) =>
        {
            stream.Close();
            stream.Dispose();
        });
    }

    /// <summary>
    /// Constructs an instance of the PreviewSignatureOptions class.
    /// </summary>
    /// <param name="signOptions">Required. Signature options.</param>
    /// <param name="createSignatureStream">Required. A delegate of the method to get stream for saving a signature result.</param>
    /// <param name="releaseSignatureStream">Required. A delegate of the method to release created stream.</param>
    public PreviewSignatureOptions(SignOptions signOptions, CreateSignatureStream createSignatureStream, ReleaseSignatureStream releaseSignatureStream)
    {
        this.SignOptions = signOptions;
        SetCreateSignatureStream(createSignatureStream);
        // A null releaseSignatureStream is allowed. CloseSignatureStream then closes and disposes
        // the stream itself.
        SetReleaseSignatureStream(releaseSignatureStream);
    }

    #region props

    /// <summary>
    /// Gets or sets the signature id
    /// </summary>
    public string SignatureId { get => signatureId; set => signatureId = value; }

    /// <summary>
    /// Gets or sets the signature options.
    /// Specifies some sign options required for the preview.
    /// </summary>
    public SignOptions SignOptions { get => signOptions; set => signOptions = value; }

    /// <summary>
    /// Gets or sets the format of the preview
    /// </summary>
    public PreviewFormats PreviewFormat { get => previewFormat; set => previewFormat = value; }

    #endregion

    internal CreateSignatureStream GetCreateSignatureStream()
    {
        return createSignatureStream;
    }

    internal void SetCreateSignatureStream(CreateSignatureStream value)
    {
        createSignatureStream = value;
    }

    internal ReleaseSignatureStream GetReleaseSignatureStream()
    {
        return releaseSignatureStream;
    }

    internal void SetReleaseSignatureStream(ReleaseSignatureStream value)
    {
        releaseSignatureStream = value;
    }

    /// <summary>
    /// The create delegate receives this options object, not page data. Returns null when no
    /// delegate is set, or when the delegate returns null.
    /// </summary>
    internal Stream OpenSignatureStream()
    {
        Stream stream = default;
        if (GetCreateSignatureStream() != null)
        {
            stream = GetCreateSignatureStream()(this);
        }

        return stream;
    }

    /// <summary>
    /// With no release delegate the stream is closed directly, so stream must not be null in that
    /// case.
    /// </summary>
    internal void CloseSignatureStream(Stream stream)
    {
        if (GetReleaseSignatureStream() != null)
        {
            GetReleaseSignatureStream()(this, stream);
        }
        else
        {
            stream.Close();
            stream.Dispose();
        }
    }

    /// <summary>
    /// Specify preview formats
    /// </summary>
    public enum PreviewFormats
    {
        /// <summary>
        /// Portable Network Graphics
        /// </summary>
        PNG = 0,

        /// <summary>
        /// JPEG (Joint Photographic Experts Group)
        /// </summary>
        JPEG = 1,

        /// <summary>
        /// Bitmap file format
        /// </summary>
        BMP = 2,

        /// <summary>
        /// Graphical Interchange Format
        /// </summary>
        GIF = 3,

        /// <summary>
        /// Scalable Vector Graphics
        /// </summary>
        SVG = 4
    }
}
