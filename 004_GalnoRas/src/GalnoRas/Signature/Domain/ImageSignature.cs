using System;
using System.Runtime.InteropServices;

using GalnoRas.Signature.Domain.Signatures.MetaInfo;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Watermark image class
    /// </summary>
    [ComVisible(false)]
    public partial class ImageSignature : BaseSignature
    {
        /// <summary>
        /// Specify signatureId
        /// </summary>
        /// <param name="signatureId">The signature id</param>
        public ImageSignature(string signatureId)
            : this()
        {
            // Chains to the parameterless constructor, then sets the given id.
            SetSignatureId(signatureId);
        }

        internal ImageSignature(ImageSignature imageSignature)
          : base(SignatureType.Image, imageSignature)
        {
            Size = imageSignature.Size;
            Format = imageSignature.Format;
            Content = (byte[])imageSignature.Content?.Clone();
        }

        /// <summary>
        /// Gets image size.
        /// </summary>
        public int Size { get; private set; }

        internal void SetSize(int value)
        {
            Size = value;
        }

        /// <summary>
        /// Gets watermarked image format.
        /// </summary>
        public FileType Format { get; private set; }

        internal void SetFormat(FileType value)
        {
            Format = value;
        }

        /// <summary>
        /// Gets watermarked image data stream.
        /// </summary>
        public byte[] Content { get; private set; }

        void SetContent(byte[] value)
        {
            Content = value;
        }

        /// <summary>
        /// Determines whether the specified System.Object is equal to the current System.Object.
        /// </summary>
        /// <param name="obj">The System.Object to compare with the current System.Object.</param>
        /// <returns>true if the specified System.Object is equal to the current System.Object; otherwise, false.</returns>
        public override bool Equals(object obj)
        {
            var result = base.Equals(obj);

            if (result)
            {
                var other = obj as ImageSignature;

                // Equal only when base equality holds and the sizes match; any other type gives
                // false.
                result = other != null? this.Size == other.Size: false;
            }

            return result;
        }

        /// <summary>
        /// Returns the hashcode for this instance.
        /// </summary>
        /// <returns>
        /// A 32-bit signed integer that is the hash code for this instance.
        /// </returns>
        public override int GetHashCode()
        {
            // The base hash is kept: equality here only narrows base equality, so equal instances
            // still share a hash.
            return base.GetHashCode();
        }

        /// <summary>
        /// Create deep copy of this image instance.
        /// </summary>
        /// <returns>Clone of this image instance.</returns>
        public override object Clone()
        {
            return new ImageSignature(this);
        }

        /// <summary>
        /// Inits the watermark.
        /// </summary>
        /// <param name="metaInfo">MetaInfo for signature</param>
        internal override void ApplyProperties(SignatureMetaInfo metaInfo)
        {
            base.ApplyProperties(metaInfo);
        }

        /// <summary>
        /// Creates meta info class for image properties
        /// </summary>
        /// <returns>Returns ImageSignatureMetaInfo containing image properties</returns>
        internal override SignatureMetaInfo CreateMetaInfo()
        {
            // A missing id is generated once and stored on this instance, so later calls reuse the
            // same GUID.
            if (string.IsNullOrEmpty(SignatureId))
            {
                SetSignatureId(Guid.NewGuid().ToString());
            }

            // PageNumber becomes 0 when unset, and Format becomes null when no format has been
            // set.
            return new ImageSignatureMetaInfo
            {
                Number = 1,
                TypeName = "ImageSignatureMetaInfo",
                SignatureType = SignatureType,
                GUID = SignatureId,
                PageNumber = PageNumber ?? 0,
                Row = GetSequence(),
                Col = GetPriority(),
                Left = Left,
                Top = Top,
                Width = Width,
                Height = Height,
                IsSignature = true,
                Rotation = GetScaleFactor(),
                Size = Size,
                Format = Format?.Extension,
                CreatedOn = CreatedOn,
                ModifiedOn = ModifiedOn
            };
        }

        internal void LoadFromStream(FileType format, bool lockRatio, System.IO.Stream stream, FileType exportFormat)
        {
            var options = new SignatureImage(format, lockRatio, stream, exportFormat, null);

            // Format comes from the loaded image options, not directly from the format argument.
            SetFormat(options.GetFileType());

            // Content holds the image bytes produced by those same options.
            SetContent(options.GetImageBytes());
        }
    }
}
