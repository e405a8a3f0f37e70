/*
 * Defines the fixed set of two-dimensional code kinds that a QR code signature can use. The
 * QRCodeTypes static constructor calls Register once per kind. Each call appends the new
 * QRCodeType to parallel lists of types, names and decode types, so position i in the name list
 * always matches position i in the type list. After the last registration the type list is copied
 * into the array behind AllTypes. Parse maps a name back to its instance through these lists, and
 * TryParse wraps Parse so that it returns null instead of failing.
 */
using System.Collections.Generic;
using System;
using Aspose.BarCode;
using Aspose.BarCode.Generation;
using Aspose.BarCode.BarCodeRecognition;
using GalnoRas.Signature.Options;
using GalnoRas.Signature.Exception;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// Identity is the pair of registration index and name; the other fields carry codec settings
    /// and the length validator attached at registration.
    /// </summary>
    public sealed class QRCodeType : IEquatable<QRCodeType>
    {
        #region Fields

        private int _typeIndex;
        private string _typeName;

        private BarcodeCategory _category;
        private SymbologyEncodeType _encodeType;
        private SingleDecodeType _decodeType;
        private string _description;
        private QRCodeLengthValidator _signOptionsHolder;

        #endregion

        #region Constructors

        /// <summary>
        /// Sets only identity and codec settings; the description and validator stay null until
        /// Create attaches them.
        /// </summary>
        internal QRCodeType(int index, string name, BarcodeCategory category,
            SymbologyEncodeType encodeType, SingleDecodeType decodeType)
        {
            SetTypeIndex(index);
            SetTypeName(name);
            SetCategory(category);
            SetEncodeType(encodeType);
            SetDecodeType(decodeType);

        }

        #endregion

        #region IEquatable Implementation

        public int TypeIndex { get { return _typeIndex; } }
        private void SetTypeIndex(int value) { _typeIndex = value; }

        public string TypeName { get { return _typeName; } }
        private void SetTypeName(string value) { _typeName = value; }

        /// <summary>
        /// Two types are equal only when both index and name match; a null argument gives false
        /// rather than throwing.
        /// </summary>
        public bool Equals(QRCodeType other)
        {
            if (other == null)
                return false;

            return this.TypeIndex == other.TypeIndex && this.TypeName.Equals(other.TypeName);
        }

        /// <summary>
        /// Any object that is not a QRCodeType becomes null through the as cast and so compares
        /// unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as QRCodeType);
        }

        /// <summary>
        /// Hashing the name alone stays consistent with Equals, because equal types always share a
        /// name.
        /// </summary>
        public override int GetHashCode()
        {
            return this.TypeName.GetHashCode();
        }

        /// <summary>
        /// For the registered QR type this gives (4:QR LIB:Type2D), with the category printed by
        /// its enum name.
        /// </summary>
        public override string ToString()
        {
            return string.Format("({0}:{1} LIB:{2})", TypeIndex, TypeName, this.GetCategory());
        }

        #endregion

        #region Members

        internal BarcodeCategory GetCategory()
        {
            return _category;
        }

        private void SetCategory(BarcodeCategory value)
        {
            _category = value;
        }

        internal SymbologyEncodeType GetEncodeType()
        {
            return _encodeType;
        }

        internal void SetEncodeType(SymbologyEncodeType value)
        {
            _encodeType = value;
        }

        internal SingleDecodeType GetDecodeType()
        {
            return _decodeType;
        }

        internal void SetDecodeType(SingleDecodeType value)
        {
            _decodeType = value;
        }

        internal string GetDescription()
        {
            return _description;
        }

        internal void SetDescription(string value)
        {
            _description = value;
        }

        internal QRCodeLengthValidator GetSignOptionsHolder()
        {
            return _signOptionsHolder;
        }

        internal void SetSignOptionsHolder(QRCodeLengthValidator value)
        {
            _signOptionsHolder = value;
        }

        /// <summary>
        /// Passes the options to the validator attached at registration; a type built without one
        /// throws NullReferenceException here.
        /// </summary>
        internal void ApplySignOptions(QRCodeSignOptions obj)
        {
            GetSignOptionsHolder().Validate(obj);
        }


        #endregion

        #region Methods

        /// <summary>
        /// Builds the type, then attaches the description and validator, the two values the
        /// constructor leaves unset.
        /// </summary>
        internal static QRCodeType Create(int index, string name, BarcodeCategory category,
            SymbologyEncodeType encodeType, SingleDecodeType decodeType, string description, QRCodeLengthValidator signOptionsHolder)
        {
            QRCodeType qrType = new QRCodeType(index, name, category, encodeType, decodeType);
            qrType.SetDescription(description);
            qrType.SetSignOptionsHolder(signOptionsHolder);
            return qrType;
        }
        #endregion
    }

    /// <summary>
    /// QRCodeTypes.
    /// </summary>
    public static class QRCodeTypes
    {
        #region Fields

        public static readonly QRCodeType Aztec;
        public static readonly QRCodeType DataMatrix;
        public static readonly QRCodeType QR;
        public static readonly QRCodeType GS1DataMatrix;
        public static readonly QRCodeType GS1QR;

        private static QRCodeType[] _qrCodeTypes;
        private static List<QRCodeType> _qrCodeTypeList;

        private static List<string> _searchEncodeTypes;

        private static List<BaseDecodeType> _searchDecodeTypes;

        #endregion

        #region Constructors

        /// <summary>
        /// All three lists must exist before the first Register call, because Register appends to
        /// each of them.
        /// </summary>
        static QRCodeTypes()
        {
            _qrCodeTypeList = new List<QRCodeType>();
            _searchEncodeTypes = new List<string>();
            SetDecodeTypes(new List<BaseDecodeType>());
            int index = 0;

            // Read by position, so this order fixes each index: Aztec 0, DataMatrix 1,
            // GS1_DataMatrix 2, GS1_QR 3, QR 4. Parse accepts these strings, not the field names.
            string[] qrCodeNames = { "Aztec", "DataMatrix", "GS1_DataMatrix", "GS1_QR", "QR" };


            Aztec = Register(index, qrCodeNames[index], BarcodeCategory.Type2D, Aspose.BarCode.Generation.EncodeTypes.Aztec, 
                DecodeType.Aztec, "QR", new QRCodeLengthValidator()); index++;

            DataMatrix = Register(index, qrCodeNames[index], BarcodeCategory.Type2D, Aspose.BarCode.Generation.EncodeTypes.DataMatrix,
                DecodeType.DataMatrix, "QR", new QRCodeLengthValidator()); index++;


            GS1DataMatrix = Register(index, qrCodeNames[index], BarcodeCategory.Type2D,
                Aspose.BarCode.Generation.EncodeTypes.GS1DataMatrix, 
                DecodeType.GS1DataMatrix, "GS1DataMatrix", new QRCodeLengthValidator()); index++;

            GS1QR = Register(index, qrCodeNames[index], BarcodeCategory.Type2D, 
                Aspose.BarCode.Generation.EncodeTypes.GS1QR, 
                DecodeType.GS1QR, "GS1DataMatrix", new QRCodeLengthValidator()); index++;

            QR = Register(index, qrCodeNames[index], BarcodeCategory.Type2D, 
                Aspose.BarCode.Generation.EncodeTypes.QR,
                DecodeType.QR, "QR", new QRCodeLengthValidator());

            // Runs last, so AllTypes holds all five types in index order.
            QRCodeTypes.SetQRCodeTypes(_qrCodeTypeList.ToArray());
        }

        #endregion

        #region Members

        public static QRCodeType[] AllTypes
        {
            get { return QRCodeTypes._qrCodeTypes; }
        }

        private static void SetQRCodeTypes(QRCodeType[] types)
        {
            _qrCodeTypes = types;
        }

        internal static List<BaseDecodeType> GetDecodeTypes()
        {
            return _searchDecodeTypes;
        }

        internal static void SetDecodeTypes(List<BaseDecodeType> types)
        {
            _searchDecodeTypes = types;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Matching is exact and case-sensitive: "QR" returns the QR instance, while "qr", "GS1QR"
        /// or null match no name and reach the error path.
        /// </summary>
        public static QRCodeType Parse(string parsingType)
        {
            QRCodeType type = null;

            if (_searchEncodeTypes.Contains(parsingType))
            {
                // Register appends names and types together, so the name's position is also the
                // type's position.
                int index = _searchEncodeTypes.IndexOf(parsingType);
                if (index >= 0 && index < _qrCodeTypeList.Count)
                {
                    type = _qrCodeTypeList[index];
                    
                    if (!type.TypeName.Equals(parsingType))
                        type = null;
                }
            }

            // Reports an unknown name through SignatureErrors.ThrowFormatted, with that name in
            // the message.
            if (type == null)
            {
                SignatureErrors.ThrowFormatted("QR code signature type '{0}' is not supported.", new object[] { parsingType });
            }

            return type;
        }

        /// <summary>
        /// Gives null for any rejected name, whether Parse throws or returns null.
        /// </summary>
        public static QRCodeType TryParse(string parsingType)
        {
            QRCodeType directorySignType = null;
            try
            {
                directorySignType = Parse(parsingType);
            }
            catch
            {
                directorySignType = null;
            }

            return directorySignType;
        }

        /// <summary>
        /// Appends to all three lists in one step to keep them aligned; the index argument is
        /// stored on the type and is not checked against the list position.
        /// </summary>
        internal static QRCodeType Register(int index, string name, BarcodeCategory category, SymbologyEncodeType encodeType, SingleDecodeType decodeType, string description, QRCodeLengthValidator signOptionsHolder)
        {
            QRCodeType type = QRCodeType.Create(index, name, 
                category, encodeType, decodeType, description, signOptionsHolder);
            _qrCodeTypeList.Add(type);
            _searchEncodeTypes.Add(name);
            GetDecodeTypes().Add(decodeType);
            return type;
        }

        #endregion

    }
}
