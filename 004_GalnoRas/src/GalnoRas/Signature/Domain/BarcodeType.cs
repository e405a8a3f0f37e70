using Aspose.BarCode.BarCodeRecognition;
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using GalnoRas.Signature.Options;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Type of barcode encode type.
    /// </summary>
    [ComVisible(false)]
    public sealed class BarcodeType : IEquatable<BarcodeType>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int typeIndex;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string typeName;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BarcodeDescriptor descriptor;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private Aspose.BarCode.Generation.SymbologyEncodeType symbology;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private SingleDecodeType decodeType;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string defaultText;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private BarcodeValidator optionsHandler;

        /// <summary>
        /// The constructor and Create are internal, so instances are made only inside this
        /// assembly.
        /// </summary>
        internal BarcodeType(
            int typeIndex,
            string typeName,
            BarcodeDescriptor descriptor,
            Aspose.BarCode.Generation.SymbologyEncodeType symbology,
            SingleDecodeType decodeType)
        {
            this.TypeIndex = typeIndex;
            this.TypeName = typeName;
            this.SetDescriptor(descriptor);
            this.SetSymbology(symbology);
            this.SetDecodeType(decodeType);
        }
        
        /// <summary>
        /// Gets the index of the type.
        /// </summary>
        /// <value>
        /// The index of the type.
        /// </value>
        public int TypeIndex
        {
            get => this.typeIndex;

            private set => this.typeIndex = value;
        }

        /// <summary>
        /// Gets the name of the type.
        /// </summary>
        /// <value>
        /// The name of the type.
        /// </value>
        public string TypeName
        {
            get => this.typeName;

            private set => this.typeName = value;
        }

        /// <summary>
        /// Returns true if this instance is equal to the specified.
        /// </summary>
        /// <param name="other">The other object to compare with.</param>
        /// <returns>True if this instance is equal to the specified</returns>
        public bool Equals(BarcodeType other)
        {
            // A null argument or a different TypeIndex gives false before names are compared.
            // Names are compared case-sensitively.
            if (other != null && TypeIndex == other.TypeIndex)
            {
                return TypeName.Equals(other.TypeName);
            }

            return false;
        }

        /// <summary>
        /// Returns true if this instance is equal to the specified.
        /// </summary>
        /// <param name="obj">The other object to compare with.</param>
        /// <returns>True if this instance is equal to the specified</returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as BarcodeType);
        }

        /// <summary>
        /// Returns a hash code for this type.
        /// </summary>
        /// <returns>
        /// A hash code for this type.
        /// </returns>
        public override int GetHashCode()
        {
            // Hashing on TypeName alone agrees with Equals, since equal types always share a name.
            return TypeName.GetHashCode();
        }

        internal BarcodeDescriptor GetDescriptor()
        {
            return this.descriptor;
        }

        private void SetDescriptor(BarcodeDescriptor descriptor)
        {
            this.descriptor = descriptor;
        }
        
        internal Aspose.BarCode.Generation.SymbologyEncodeType GetSymbology()
        {
            return this.symbology;
        }

        /// <summary>
        /// Symbology and decode type can change after creation without affecting Equals or the hash
        /// code, which use only index and name.
        /// </summary>
        internal void SetSymbology(Aspose.BarCode.Generation.SymbologyEncodeType symbology)
        {
            this.symbology = symbology;
        }

        internal SingleDecodeType GetDecodeType()
        {
            return this.decodeType;
        }

        internal void SetDecodeType(SingleDecodeType decodeType)
        {
            this.decodeType = decodeType;
        }

        internal string GetDefaultText()
        {
            return this.defaultText;
        }

        internal void SetDefaultText(string defaultText)
        {
            this.defaultText = defaultText;
        }

        internal BarcodeValidator GetOptionsHandler()
        {
            return this.optionsHandler;
        }

        internal void SetOptionsHandler(BarcodeValidator optionsHandler)
        {
            this.optionsHandler = optionsHandler;
        }

        /// <summary>
        /// Validation is delegated entirely to the stored handler. A type built with the
        /// constructor alone has no handler until SetOptionsHandler is called.
        /// </summary>
        internal void ApplySignOptions(BarcodeSignOptions options)
        {
            this.GetOptionsHandler().Validate(options);
        }

        internal static BarcodeType Create(
            int typeIndex,
            string typeName,
            BarcodeDescriptor descriptor,
            Aspose.BarCode.Generation.SymbologyEncodeType symbology,
            SingleDecodeType decodeType,
            string defaultText,
            BarcodeValidator optionsHandler)
        {
            // The constructor leaves the default text and handler unset, and Create sets both
            // right after construction.
            var bt = new BarcodeType(typeIndex, typeName, descriptor, symbology, decodeType);
            bt.SetDefaultText(defaultText);
            bt.SetOptionsHandler(optionsHandler);
            return bt;
        }
    }
}
