using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Aspose.BarCode.BarCodeRecognition;
using Aspose.BarCode.Generation;
using GalnoRas.Signature.Domain.Extensions;

namespace GalnoRas.Signature.Domain
{
    /// <summary>
    /// QR code types.
    /// </summary>
    [ComVisible(false)]
    public static class QrCodeTypes
    {
        /// <summary>
        /// These lists are declared before the public type fields so they exist when those fields'
        /// initializers call RegisterType. Static field initializers run in textual order, so
        /// moving the lists below the type fields would make the first RegisterType call hit a null
        /// list.
        /// </summary>
        private static readonly List<QrCodeType> qrTypes = new List<QrCodeType>();
        /// <summary>
        /// RegisterType appends to all three lists together, so one index identifies the same type
        /// in each list.
        /// </summary>
        private static readonly List<string> qrTypesFriendlyNames = new List<string>();
        private static readonly List<BaseDecodeType> qrDecodeTypes = new List<BaseDecodeType>();

        /// <summary>
        /// Gets all the QR code types.
        /// </summary>
        public static QrCodeType[] AllTypes { get; private set; }

        /// <summary>
        /// Default QR8 Aztec type. Alternative for the QR barcode,
        /// which is used to encode URLs, apps or plain text.

        /// See <see cref="http://en.wikipedia.org/wiki/QR_code">here</see> for more details.
        /// </summary>
        public static readonly QrCodeType Aztec = RegisterType(0, "Aztec", BarcodeDescriptor.TwoD, EncodeTypes.Aztec, DecodeType.Aztec, "12345678AbcdefghKLMNOPqrst");

        /// <summary>
        /// Data-matrix (2D) type, which is an alternative for QR, and encodes more data than QR codes.

        /// See <see cref="http://en.wikipedia.org/wiki/Data_Matrix">here</see> for more details.
        /// </summary>
        public static readonly QrCodeType DataMatrix = RegisterType(0, "DataMatrix", BarcodeDescriptor.TwoD, EncodeTypes.DataMatrix, DecodeType.DataMatrix, "12345678AbcdefghKLMNOPqrst");

        /// <summary>
        /// GS1 data-matrix (2D) type. This is a data standardization scheme used mostly in Europe.

        /// Visit <a href="http://en.wikipedia.org/wiki/GS1_Data_Matrix">this link</a> for more details.
        /// </summary>
        public static readonly QrCodeType GS1DataMatrix = RegisterType(0, "GS1DataMatrix", BarcodeDescriptor.TwoD, EncodeTypes.GS1DataMatrix, DecodeType.GS1DataMatrix, @"(01)04912345123459(15)970331(30)128(10)ABC123");

        /// <summary>
        /// GS1 QR matrix, which is a data standardization scheme used mostly in Europe.

        /// Visit <a href="http://www.barcodehq.com/barcodes/qr/gs1-qrcode/">this link</a> for more details.
        /// </summary>
        public static readonly QrCodeType GS1QR = RegisterType(0, "GS1QR", BarcodeDescriptor.TwoD, EncodeTypes.GS1QR, DecodeType.GS1QR, @"(01)04912345123459(15)970331(30)128(10)ABC123");

        /// <summary>
        /// QR code type. It is widely used type and can encode URLs, apps and plain text.

        /// See <see cref="http://en.wikipedia.org/wiki/QR_code">here</see> for more details.
        /// </summary>
        public static readonly QrCodeType QR = RegisterType(0, "QR", BarcodeDescriptor.TwoD, EncodeTypes.QR, DecodeType.QR, "12345678AbcdefghKLMNOPqrst");

        /// <summary>
        /// HIBC LIC (Labels Identification Code) QR Type.

        /// Visit <a href="http://www.hibcc.org/licprimarydata.php">this link</a> for more details.
        /// </summary>
        public static readonly QrCodeType HIBCLICQR = RegisterType(0, "HIBCLICQR", BarcodeDescriptor.TwoD, EncodeTypes.HIBCQRLIC, DecodeType.HIBCQRLIC, "A123PROD30917/75#422011907#GP293");

        /// <summary>
        /// HIBC PAS (Patient Assurance Services) QR Type.

        /// Visit <a href="http://www.hibcc.org/pasprimarydatagdd.php">this link</a> for more details.
        /// </summary>
        public static readonly QrCodeType HIBCPASQR = RegisterType(0, "HIBCPASQR", BarcodeDescriptor.TwoD, EncodeTypes.HIBCQRPAS, DecodeType.HIBCQRPAS, @"+/EAH783/Z34H159");

        /// <summary>
        /// HIBC LIC (Labels Identification Code) QR Type.

        /// Visit <a href="http://www.hibcc.org/licprimarydata.php">this link</a> for more details.
        /// </summary>
        public static readonly QrCodeType HIBCLICDataMatrix = RegisterType(0, "HIBCLICDataMatrix", BarcodeDescriptor.TwoD, EncodeTypes.HIBCDataMatrixLIC, DecodeType.HIBCDataMatrixLIC, "A123PROD30917/75#422011907#GP293");

        /// <summary>
        /// HIBC PAS (Patient Assurance Services) QR Type.

        /// Visit <a href="http://www.hibcc.org/pasprimarydatagdd.php">this link</a> for more details.
        /// </summary>
        public static readonly QrCodeType HIBCPASDataMatrix = RegisterType(0, "HIBCPASDataMatrix", BarcodeDescriptor.TwoD, EncodeTypes.HIBCDataMatrixPAS, DecodeType.HIBCDataMatrixPAS, "+/DEE944/A45T678");

        /// <summary>
        /// HIBC LIC (Labels Identification Code) QR Type.

        /// Visit <a href="http://www.hibcc.org/licprimarydata.php">this link</a> for more details.
        /// </summary>
        public static readonly QrCodeType HIBCLICAztec = RegisterType(0, "HIBCLICAztec", BarcodeDescriptor.TwoD, EncodeTypes.HIBCAztecLIC, DecodeType.HIBCAztecLIC, "A123PROD30917/75#422011907#GP293");

        /// <summary>
        /// HIBC PAS (Patient Assurance Services) QR Type.

        /// Visit <a href="http://www.hibcc.org/pasprimarydatagdd.php">this link</a> for more details.
        /// </summary>
        public static readonly QrCodeType HIBCPASAztec = RegisterType(0, "HIBCPASAztec", BarcodeDescriptor.TwoD, EncodeTypes.HIBCAztecPAS, DecodeType.HIBCAztecPAS, "+/DEE944/A45T678");

        /// <summary>
        /// HAN-XIN QR type.
        /// </summary>
        public static readonly QrCodeType HanXin = RegisterType(0, "HanXin", BarcodeDescriptor.TwoD, EncodeTypes.HanXin, DecodeType.HanXin, "12345678AbcdefghKLMNOPqrst");

        /// <summary>
        /// GS1 HAN-XID QR type.
        /// </summary>
        public static readonly QrCodeType GS1HanXin = RegisterType(0, "GS1HanXin", BarcodeDescriptor.TwoD, EncodeTypes.GS1HanXin, DecodeType.GS1HanXin, @"(01)04912345123459(15)970331(30)128(10)ABC123");

        /// <summary>
        /// Micro QR type.
        /// </summary>
        public static readonly QrCodeType MicroQR = RegisterType(0, "MicroQR", BarcodeDescriptor.TwoD, EncodeTypes.MicroQR, DecodeType.MicroQR, "123456");

        /// <summary>
        /// Rectangular Micro QR type.
        /// </summary>
        public static readonly QrCodeType RectMicroQR = RegisterType(0, "RectMicroQR", BarcodeDescriptor.TwoD, EncodeTypes.RectMicroQR, DecodeType.RectMicroQR, "ABCDEFG");

        /// <summary>
        /// This runs after every field initializer, so MaxiCode is registered last.
        /// </summary>
        static QrCodeTypes()
        {
            // MaxiCode has no public field and uses the MatrixCode descriptor rather than TwoD. It
            // can only be reached through AllTypes, Parse and the lookup methods.
            RegisterType(0, "MaxiCode", BarcodeDescriptor.MatrixCode, EncodeTypes.MaxiCode, DecodeType.MaxiCode, "1234567800000");

            // set up custom types
            HIBCLICQR.SetRenderer(TypeCache<HibcLicParser>.GetOrCreate());
            HIBCLICDataMatrix.SetRenderer(TypeCache<HibcLicParser>.GetOrCreate());
            HIBCLICAztec.SetRenderer(TypeCache<HibcLicParser>.GetOrCreate());

            // The snapshot is taken last so it includes MaxiCode. A type registered later through
            // RegisterType reaches Parse and GetDecodeTypes, but not AllTypes, FindByTypeName or
            // ContainsTypeName.
            AllTypes = qrTypes.ToArray();
        }

        /// <summary>
        /// Parses string as QR type. Throws exception if parsing fails.
        /// </summary>
        /// <param name="parsingType">String representation of the type.</param>
        public static QrCodeType Parse(string parsingType)
        {
            QrCodeType barCodeType = null;

            // The match is exact and case-sensitive, so "qr" is not found. A null name is also not
            // found and falls through to the exception below.
            if (qrTypesFriendlyNames.Contains(parsingType))
            {
                // If a name was registered twice, the first registration wins.
                int index = qrTypesFriendlyNames.IndexOf(parsingType);
                if (index >= 0)
                {
                    // The index is valid for qrTypes because RegisterType appends to both lists in
                    // step.
                    if (index < qrTypes.Count)
                    {
                        barCodeType = qrTypes[index];
                        if (!barCodeType.TypeName.Equals(parsingType))
                        {
                            barCodeType = null;
                        }
                    }
                }
            }

            if (barCodeType == null)
            {
                // The rejected name is passed as the message argument.
                ErrorReporter2.ThrowArgumentException("GALNORAS.SIGNATURE.QRCODE.VALIDATION.PARSEERROR", new object[] { parsingType });
            }

            return barCodeType;
        }

        /// <summary>
        /// Parses string as QR type. Returns null if parsing fails
        /// </summary>
        /// <param name="parsingType">String representation of the type.</param>
        public static QrCodeType TryParse(string parsingType)
        {
            QrCodeType barcodeType = null;
            // Any exception from Parse, not only the parse error, is turned into a null result.
            try
            {
                var type = Parse(parsingType);
                barcodeType = type;
            }
            catch
            {
                barcodeType = null;
            }

            return barcodeType;
        }

        /// <summary>
        /// This returns the live registry list, not a copy, so a caller that changes it changes the
        /// registry.
        /// </summary>
        internal static List<BaseDecodeType> GetDecodeTypes()
        {
            return qrDecodeTypes;
        }

        /// <summary>
        /// Each type gets its own QrCodeTextLimits instance when none is passed; instances are not
        /// shared between types.
        /// </summary>
        internal static QrCodeType RegisterType(int ind, string typeName, BarcodeDescriptor dim, SymbologyEncodeType enc, SingleDecodeType dec, string sampleText, QrCodeTextLimits data = null)
        {
            data = data ?? new QrCodeTextLimits();
            QrCodeType tp = QrCodeType.CreateType(ind, typeName, dim, enc, dec, sampleText, data);
            // The three lists must be appended in the same call to stay aligned by index, which
            // Parse relies on.
            qrTypes.Add(tp);
            qrTypesFriendlyNames.Add(typeName);
            qrDecodeTypes.Add(dec);

            return tp;
        }

        /// <summary>
        /// Unlike Parse, this never throws. A null, empty or unknown name returns QR, for example
        /// "qr" gives QR because the comparison is case-sensitive.
        /// </summary>
        internal static QrCodeType FindByTypeName(string typeName)
        {
            QrCodeType result = QR;
            if (!String.IsNullOrEmpty(typeName))
            {
                foreach (QrCodeType type in AllTypes)
                {
                    if (type.TypeName.Equals(typeName))
                    {
                        result = type;
                        break;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// A null or empty name returns false without scanning.
        /// </summary>
        internal static bool ContainsTypeName(string typeName)
        {
            bool result = false;
            if (!String.IsNullOrEmpty(typeName))
            {
                result = AllTypes.Any(type => type.TypeName.Equals(typeName));
            }

            return result;
        }

        /// <summary>
        /// This is true for IComplexBarcodeSource itself and for any type implementing it.
        /// </summary>
        internal static bool IsCompatibleExtension(Type type)
        {
            return typeof(IComplexBarcodeSource).IsAssignableFrom(type);
        }

        /// <summary>
        /// This starts from the QR type's own renderer, and the four known complex sources replace
        /// it. A null type or typeName throws NullReferenceException.
        /// </summary>
        internal static ISignatureLoader ResolveExtension(Type type, QrCodeType typeName)
        {
            ISignatureLoader result = typeName.GetRenderer();

            if (type.Equals(typeof(Mailmark2D)))
                result = TypeCache<MailmarkTextParser>.GetOrCreate();
            else if (type.Equals(typeof(SwissQR)))
                result = TypeCache<SwissQrSignatureParser>.GetOrCreate();
            else if (type.Equals(typeof(HIBCPASData)))
                result = TypeCache<HibcPasTextParser>.GetOrCreate();
            else if (type.Equals(typeof(MaxiCodeMode2)))
                result = TypeCache<MaxiCodeDecoder>.GetOrCreate();
            return result;
        }
    }
}
