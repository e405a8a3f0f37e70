/*
 * Exposes a Photoshop document's metadata as named packages. The constructor opens the stream
 * through a PSD image loader and registers XMP, IPTC, EXIF and image-resource readers on the
 * content stream. It then maps each property name to a factory method, and the public properties
 * fetch those values by that name. Image size, preview and the Psd package all read the single
 * loader kept in a private field. CopyTo2 rebuilds the layer list on the target before the base
 * copy runs, and EnumerateDisposables hands both loaders back for disposal.
 */
namespace GalnoRas.Metadata.Formats.Image
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO;
    using System.Runtime.InteropServices;
    using Aspose.PSD.FileFormats.Psd;
    using GalnoRas.Metadata.Common;
    using GalnoRas.Metadata.Exceptions;
    using GalnoRas.Metadata.Logging;
    using GalnoRas.Metadata.Options;
    using GalnoRas.Metadata.Standards.Exif;
    using GalnoRas.Metadata.Standards.Iptc;
    using GalnoRas.Metadata.Standards.Xmp;

    [ComVisible(false)]
    public partial class PsdRootPackage : ImageRootPackage, IXmp, IIptc, IExif
    {
        /// <summary>
        /// Holds the loader created in the constructor; GetImageSize, GeneratePreview,
        /// GetPsdPackage and EnumerateDisposables all reach the decoded image through it.
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private PsdImageLoader psdImageLoader;

        internal PsdRootPackage(Stream stream) :
            base(stream)
        {
            // The loader is set before anything else so that every later read of the image goes
            // through this one instance.
            this.SetPsdImageLoader(new PsdImageLoader(stream));

            // The four readers below are each built over the same content stream and registered
            // under a different interface, so each metadata standard is looked up separately.
            this.GetPreviewData().Register((IXmpHolder)new PhotoshopXmpAccessor(this.GetContentStream()));
            this.GetPreviewData().Register((IIptcSource)new IptcImageResource(this.GetContentStream()));
            this.GetPreviewData().Register((IExifHolder)new PhotoshopExifHandler(this.GetContentStream()));
            this.GetPreviewData().Register((IImageResources)new ImageResourceSection(this.GetContentStream()));

            // Each name here must match the string used by the matching public property; Psd is
            // the only factory registered with true.
            this.AddPropertyFactory("Xmp", this.GetXmpPackage, false);
            this.AddPropertyFactory("Exif", this.GetExifPackage, false);
            this.AddPropertyFactory("Iptc", this.GetIptcPackage, false);
            this.AddPropertyFactory("ImageResources", this.GetImageResourcePackage, false);
            this.AddPropertyFactory("Psd", this.GetPsdPackage, true);
        }

        // ------------------------ XMP ------------------------.

        public XmpPacketWrapper XmpPackage => this.GetValue("Xmp").ToClass<XmpPacketWrapper>();

        // ------------------------ EXIF ------------------------.

        public ExifPackage ExifPackage => this.GetValue("Exif").ToClass<ExifPackage>();

        // ------------------------ IPTC ------------------------.

        public IptcRecordSet IptcPackage => this.GetValue("Iptc").ToClass<IptcRecordSet>();

        // ------------------------ IMAGERESOURCES ------------------------.

        public ImageResourcePackage ImageResourcePackage => this.GetValue("ImageResources").ToClass<ImageResourcePackage>();

        // ------------------------ PSD ------------------------.

        public PsdPackage PsdPackage => this.GetValue("Psd").ToClass<PsdPackage>();

        internal PsdImageLoader GetLoadedImage()
        {
            return this.psdImageLoader;
        }

        private void SetPsdImageLoader(PsdImageLoader psdImageLoader)
        {
            this.psdImageLoader = psdImageLoader;
        }

        // ------------------------ DRAWING ------------------------.

        /// <summary>
        /// Gets the image size. For performance reason only gets image width and height.
        /// </summary>
        /// <returns>Image size.</returns>
        internal override Size GetImageSize()
        {
            // Width and height are read straight from the loaded image, so a load failure surfaces
            // here rather than in the constructor.
            try
            {
                return new Size(this.GetLoadedImage().GetValue().Width, this.GetLoadedImage().GetValue().Height);
            }
            catch (Aspose.PSD.CoreExceptions.ImageLoadException e)
            {
                // A library load failure is rewrapped with its message only, while the general
                // catch below keeps the original as the inner exception; both are logged before
                // being thrown.
                var exception = new GalnoRasMetadataException(e.Message);
                Logging.LogError("Error", exception);
                throw exception;
            }
            catch (Exception ex)
            {
                var exception = new GalnoRasMetadataException("Could not determine the drawing size. ", ex);
                Logging.LogError("Error", exception);
                throw exception;
            }
        }

        /// <summary>
        /// Creates the image preview.
        /// </summary>
        /// <param name="options">Options for generating image preview.</param>
        /// <returns>The preview generator.</returns>
        internal override PreviewGenerator4 GeneratePreview(PreviewOptions options)
        {
            // The preview writer receives the loaded image itself, so it shares the decoded data
            // held by this package's loader.
            return new PsdPreviewWriter(options, this.GetLoadedImage().GetValue());
        }

        internal override FileFormat GetFileFormat()
        {
            return FileFormat.Psd;
        }

        internal override string GetMimeType()
        {
            return "image/vnd.adobe.photoshop";
        }

        /// <summary>
        /// Gets byte order.
        /// </summary>
        /// <returns>Byte order.</returns>
        internal override ByteOrder GetByteOrder()
        {
            // PSD data is stored big-endian, so this value is fixed rather than read from the
            // file.
            return ByteOrder.BigEndian;
        }

        internal override IEnumerable<IDisposable> EnumerateDisposables()
        {
            // The base image loader is yielded first and the PSD loader second; the caller decides
            // how and when each is disposed.
            yield return this.GetImageLoader();
            yield return this.GetLoadedImage();
        }

        internal override void CopyTo2(MetadataPackage package)
        {
            // Fresh PsdLayer objects are built field by field from this package's layers, so the
            // target gets its own layer instances instead of references to these ones.
            var psdLayerPackages = new PsdLayer[this.PsdPackage.Layers.Length];

            for (var i = 0; i < this.PsdPackage.Layers.Length; i++)
            {
                psdLayerPackages[i] = new PsdLayer();
                psdLayerPackages[i].SetName(this.PsdPackage.Layers[i].Name);
                psdLayerPackages[i].SetBitsPerPixel(this.PsdPackage.Layers[i].BitsPerPixel);
                psdLayerPackages[i].SetChannelCount(this.PsdPackage.Layers[i].ChannelCount);
                psdLayerPackages[i].SetLength(this.PsdPackage.Layers[i].Length);
                psdLayerPackages[i].SetFlags(this.PsdPackage.Layers[i].Flags);
                psdLayerPackages[i].SetHeight(this.PsdPackage.Layers[i].Height);
                psdLayerPackages[i].SetWidth(this.PsdPackage.Layers[i].Width);
                psdLayerPackages[i].SetTop(this.PsdPackage.Layers[i].Top);
                psdLayerPackages[i].SetLeft(this.PsdPackage.Layers[i].Left);
                psdLayerPackages[i].SetRight(this.PsdPackage.Layers[i].Right);
                psdLayerPackages[i].SetBottom(this.PsdPackage.Layers[i].Bottom);
                psdLayerPackages[i].SetOpacity(this.PsdPackage.Layers[i].Opacity);
            }

            (package as PsdRootPackage).PsdPackage.SetLayers(psdLayerPackages);

            // Layers are set on the target first, then the base class copies the remaining
            // metadata.
            base.CopyTo2(package);
        }

        private PsdPackage GetPsdPackage()
        {
            // The content stream is rewound to the start before the image is read; this Seek sits
            // outside the try, so its own failures are not rewrapped.
            this.GetContentStream().Seek(0, SeekOrigin.Begin);
            try
            {
                // Any failure while reading or casting the image, or while mapping its fields, is
                // turned into an InvalidFormatException.
                var psdImage = (PsdImage)this.GetLoadedImage().GetValue();
                var package = new PsdPackage();
                package.SetHeight(psdImage.Height);
                package.SetWidth(psdImage.Width);
                package.SetPhotoshopVersion(psdImage.Version);
                package.SetChannelCount(psdImage.ChannelsCount);
                package.SetCompression((PsdCompressionMethod)psdImage.Compression);
                package.SetColorMode((PsdColorMode)psdImage.ColorMode);
                package.SetLayers(this.GetPsdLayers(psdImage));
                // The compression and colour mode are cast directly to this library's enums, so
                // the numeric values must line up with the Aspose ones.
                return package;
            }
            catch (Exception)
            {
                var exception = new InvalidFormatException("Could not read the PSD file");
                Logging.LogError("Error", exception);
                throw exception;
            }
        }

        private PsdLayer[] GetPsdLayers(PsdImage psdImage)
        {
            // A null image is rejected here before the mapper runs.
            Guard.ThrowIfNull(psdImage, nameof(psdImage));

            var psdLayerHelper = new PsdLayerMapper();
            try
            {
                // Any exception from the mapper is replaced by an InvalidFormatException that does
                // not carry the original as its inner exception.
                var layers = psdLayerHelper.ConvertLayers(psdImage.Layers);
                return layers;
            }
            catch
            {
                var exception = new InvalidFormatException("Could not read the PSD layers");
                Logging.LogError("Error", exception);
                throw exception;
            }
        }
    }
}
