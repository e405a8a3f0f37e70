/*
 * Describes one barcode symbology as a value object: an index and name that define identity, plus
 * the category, encode and decode types, display name and text rules it carries. Instances are
 * built through Create, which runs the constructor and then attaches the display name and text
 * rules. ApplySignOptions depends on those rules being present. Equality and hashing rest on index
 * and name only, so two separately built instances with the same pair count as equal.
 */
using System;

using Aspose.BarCode.BarCodeRecognition;
using Aspose.BarCode.Generation;

using GalnoRas.Signature.Config;
using GalnoRas.Signature.Options;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Represents barcode encode and/or decode type
    /// </summary>
    public sealed class BarcodeType : IEquatable<BarcodeType>
    {
        #region FIELDS
        private BarcodeCategory source;
        private SymbologyEncodeType encodeType;
        private SingleDecodeType decodeType;
        private string displayName;
        private BarcodeTextRules appearance;
        #endregion

        #region PUBLIC CTOR
        /// <summary>
        /// Sets identity, category and both codec types; display name and text rules stay null
        /// until their setters run, as Create does.
        /// </summary>
        internal BarcodeType(int index, string name, BarcodeCategory source, SymbologyEncodeType encodeType, SingleDecodeType decodeType)
        {
            TypeIndex = index;
            TypeName = name;
            this.source = source;
            SetEncodeType(encodeType);
            SetDecodeType(decodeType);
        }
        #endregion

        #region PROPERTIES

        /// <summary>
        /// Gets type index in barcode enumerations
        /// </summary>
        public int TypeIndex { get; private set; }

        /// <summary>
        /// Gets type name
        /// </summary>
        public string TypeName { get; private set; }

        /// <summary>
        /// Implements IEquatable interface to compare BarcodeType objects
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public bool Equals(BarcodeType other)
        {
            // Equal only when both index and name match; a null argument gives false.
            return other != null && TypeIndex == other.TypeIndex && TypeName.Equals(other.TypeName);
        }

        public override bool Equals(object obj)
        {
            // Any object that is not a BarcodeType becomes null through the cast and so compares
            // unequal.
            return Equals(obj as BarcodeType);
        }

        public override int GetHashCode()
        {
            // Hashes the name alone: equal instances share a name and so hash alike, while types
            // that differ only by index collide.
            return TypeName.GetHashCode();
        }

        /// <summary>
        /// Returns a string that represents the current barcode
        /// </summary>
        /// <returns>A string that represents the current barcode</returns>
        public override string ToString()
        {
            // Fills the format string from StringDecryptor with six values: index, name, category,
            // encode type, decode type and the encode type's Classification.
            return string.Format(StringDecryptor.GetString(-2029206168), TypeIndex, TypeName, GetSource(), GetEncodeType(), GetDecodeType(), GetEncodeType().Classification);
        }
        #endregion

        #region INTERNAL PROPERTIES
        internal BarcodeCategory GetSource()
        {
            return source;
        }

        internal SymbologyEncodeType GetEncodeType()
        {
            return encodeType;
        }

        internal void SetEncodeType(SymbologyEncodeType value)
        {
            encodeType = value;
        }

        internal SingleDecodeType GetDecodeType()
        {
            return decodeType;
        }

        internal void SetDecodeType(SingleDecodeType value)
        {
            decodeType = value;
        }

        internal string GetDisplayName()
        {
            return displayName;
        }

        internal void SetDisplayName(string value)
        {
            displayName = value;
        }

        internal BarcodeTextRules GetAppearance()
        {
            return appearance;
        }

        internal void SetAppearance(BarcodeTextRules value)
        {
            appearance = value;
        }
        #endregion

        #region IMPLEMENTATION
        internal void ApplySignOptions(BarcodeSignOptions options)
        {
            // Delegates checking of the sign options to the stored text rules, which must already
            // be set.
            GetAppearance().Validate(options);
        }

        internal static BarcodeType Create(
            int index, string name, BarcodeCategory source, SymbologyEncodeType encodeType, SingleDecodeType decodeType,
            string encodeData, BarcodeTextRules information)
        {
            // The constructor sets identity and codecs first, and only then are the display name
            // and text rules attached.
            BarcodeType barcodeType = new BarcodeType(index, name, source, encodeType, decodeType);
            barcodeType.SetDisplayName(encodeData);
            barcodeType.SetAppearance(information);
            return barcodeType;
        }
        #endregion
    }
}
