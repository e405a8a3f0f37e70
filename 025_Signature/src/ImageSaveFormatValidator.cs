/*
 * Checks save options when this save context initializes. It always enables the context. When the
 * options are image save options whose file format appears in the list kept for the context's
 * signature type, it shows a message built from a fetched string and the format's name. Only the
 * Digital entry of FormatsByType lists formats, so for every other type in the table no message is
 * shown.
 */
using GalnoRas.Signature.Domain;
using GalnoRas.Signature.Handler;
using GalnoRas.Signature.Options;
using System;
using System.Collections.Generic;

internal sealed class ImageSaveFormatValidator : SignatureSaveContext
{
    /// <summary>
    /// An empty list means no image format triggers the message for that type. A signature type
    /// absent from the dictionary would make the indexer in Initialize throw KeyNotFoundException.
    /// </summary>
    internal static readonly Dictionary<SignatureType, List<ImagesSaveFileFormat>> FormatsByType = new Dictionary<SignatureType, List<ImagesSaveFileFormat>> { { 
        SignatureType.Unknown,
        new List<ImagesSaveFileFormat>()
     }, { 
        SignatureType.Text,
        new List<ImagesSaveFileFormat>()
     }, { 
        SignatureType.Image,
        new List<ImagesSaveFileFormat>()
     }, { 
        SignatureType.Digital,
        new List<ImagesSaveFileFormat> { 
            ImagesSaveFileFormat.Default,
            ImagesSaveFileFormat.Bmp,
            ImagesSaveFileFormat.Gif,
            ImagesSaveFileFormat.Jpg,
            ImagesSaveFileFormat.Png,
            ImagesSaveFileFormat.Psd,
            ImagesSaveFileFormat.Tiff,
            ImagesSaveFileFormat.Webp
            }
     }, { 
        SignatureType.Barcode,
        new List<ImagesSaveFileFormat>()
     }, { 
        SignatureType.QRCode,
        new List<ImagesSaveFileFormat>()
     }, { 
        SignatureType.Stamp,
        new List<ImagesSaveFileFormat>()
     } };

    public ImageSaveFormatValidator(SignatureType a, SaveOptions saveOptions) : base(a, saveOptions)
    {
    }

    public override void Initialize()
    {
        // Enabled first, so the context is switched on even when the method returns early below.
        this.IsEnabled(true);
        ImagesSaveOptions imagesOptions = this.SaveOptions() as ImagesSaveOptions;
        // Null or non-image options return before the table lookup. For example, Digital with Png
        // is in its list and reaches the message, while Text with Png hits an empty list and
        // returns.
        if (null == imagesOptions || !ImageSaveFormatValidator.FormatsByType[this.SignatureType()].Contains(imagesOptions.FileFormat))
        {
            return;
        }
        this.ShowMessage(StringDecryptor.GetString(-2029203735), new string[] { imagesOptions.FileFormat.ToString() });
    }
}
