namespace GalnoRas.Signature.Domain
{
    using System;
    using Aspose.BarCode.BarCodeRecognition;
    using Aspose.BarCode.Generation;
    using Extensions;
    using Options;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Represents QR code type.
    /// </summary>
    [ComVisible(false)]
    public sealed class QrCodeType : IEquatable<QrCodeType>
    {
        /// <summary>
        /// Gets the index of the type.
        /// </summary>
        /// <value>
        /// The index of the type.
        /// </value>
        public int TypeIndex { get; private set; }

        /// <summary>
        /// Gets the name of the type.
        /// </summary>
        /// <value>
        /// The name of the type.
        /// </value>
        public string TypeName { get; private set; }

        /// <summary>
        /// Description and sign handler are not set here. CreateType sets them after construction.
        /// </summary>
        internal QrCodeType(int typeIndex, string typeName, BarcodeDescriptor generator, SymbologyEncodeType encodeType, SingleDecodeType decodeType)
        {
            TypeIndex = typeIndex;
            TypeName = typeName;
            // The generator has no setter, so it stays as passed here for the life of the type.
            this.generator = generator;
            SetEncodeType(encodeType);
            SetDecodeType(decodeType);
        }

        #region IEquatable

        /// <summary>
        /// Indicates whether the current object is equal to another object of the same type.
        /// </summary>
        /// <param name="other">The object to compare with this instance.</param>
        /// <returns>
        /// true if the current object is equal to the <paramref name="other" /> parameter; otherwise, false.
        /// </returns>
        public bool Equals(QrCodeType other)
        {
            // A null argument gives false. Otherwise both index and name must match, and the name
            // uses an ordinal, case-sensitive comparison.
            if (ReferenceEquals(other, null))
            {
                return false;
            }

            if (@TypeIndex == other.@TypeIndex)
            {
                return TypeName.Equals(other.TypeName);
            }

            return false;
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Anything that is not a QrCodeType becomes null here and so compares unequal.
            return Equals(obj as QrCodeType);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode()
        {
            // Only the name is hashed. Equal types always share a name, so the hash agrees with
            // Equals even though the index is ignored.
            return TypeName.GetHashCode();
        }

        #endregion

        private BarcodeDescriptor generator;

        private Aspose.BarCode.Generation.SymbologyEncodeType encodeType;

        private Aspose.BarCode.BarCodeRecognition.SingleDecodeType decodeType;

        private string description;

        private QrCodeTextLimits signHandler;

        private ISignatureLoader renderer;

        internal BarcodeDescriptor GetGenerator()
        {
            return generator;
        }

        internal Aspose.BarCode.Generation.SymbologyEncodeType GetEncodeType()
        {
            return encodeType;
        }

        internal void SetEncodeType(Aspose.BarCode.Generation.SymbologyEncodeType value)
        {
            encodeType = value;
        }

        internal Aspose.BarCode.BarCodeRecognition.SingleDecodeType GetDecodeType()
        {
            return decodeType;
        }

        internal void SetDecodeType(Aspose.BarCode.BarCodeRecognition.SingleDecodeType value)
        {
            decodeType = value;
        }

        internal string GetDescription()
        {
            return description;
        }

        internal void SetDescription(string value)
        {
            description = value;
        }

        internal QrCodeTextLimits GetSignHandler()
        {
            return signHandler;
        }

        internal void SetSignHandler(QrCodeTextLimits value)
        {
            signHandler = value;
        }

        internal ISignatureLoader GetRenderer()
        {
            return renderer;
        }

        internal void SetRenderer(ISignatureLoader value)
        {
            renderer = value;
        }

        internal void ApplySignOptions(QrCodeSignOptions options)
        {
            // This requires a sign handler, which only CreateType or SetSignHandler provides. A
            // type made by the constructor alone throws here.
            GetSignHandler().Validate(options);
        }

        /// <summary>
        /// Builds a type ready for ApplySignOptions from the constructor values plus description
        /// and sign handler. The renderer stays unset.
        /// </summary>
        internal static QrCodeType CreateType(int typeIndex, string typeName, BarcodeDescriptor generator, SymbologyEncodeType encodeType, SingleDecodeType decodeType, string description, QrCodeTextLimits signHandler)
        {
            QrCodeType qrCodeType = new QrCodeType(typeIndex, typeName, generator, encodeType, decodeType);
            qrCodeType.SetDescription(description);
            qrCodeType.SetSignHandler(signHandler);
            return qrCodeType;
        }
    }
}
