namespace GalnoRas.Signature.Domain
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Runtime.InteropServices;

    using Aspose.BarCode.BarCodeRecognition;
    using Aspose.BarCode.Generation;

    /// <summary>
    /// The barcode types.
    /// </summary>
    [ComVisible(false)]
    public static class BarcodeTypes
    {
        #region Static Fields
        /// <summary>
        /// Australian Posteparcel
        /// </summary>
        public static readonly BarcodeType AustralianPosteParcel;

        /// <summary>
        /// Australian Post
        /// </summary>
        public static readonly BarcodeType AustralianPost;

        /// <summary>
        /// Codabar
        /// </summary>
        public static readonly BarcodeType Codabar;

        /// <summary>
        /// Codablock F
        /// </summary>
        public static readonly BarcodeType CodablockF;

        /// <summary>
        /// Code11
        /// </summary>
        public static readonly BarcodeType Code11;

        /// <summary>
        /// Code 128
        /// </summary>
        public static readonly BarcodeType Code128;

        /// <summary>
        /// Code16K
        /// </summary>
        public static readonly BarcodeType Code16K;

        /// <summary>
        /// Code 32
        /// </summary>
        public static readonly BarcodeType Code32;

        /// <summary>
        /// Code39FullASCII
        /// </summary>
        public static readonly BarcodeType Code39FullASCII;

        /// <summary>
        /// Code39
        /// </summary>
        public static readonly BarcodeType Code39;

        /// <summary>
        /// Code 93 Standard
        /// </summary>
        public static readonly BarcodeType Code93Standard;

        /// <summary>
        /// Databar Expanded
        /// </summary>
        public static readonly BarcodeType DatabarExpanded;

        /// <summary>
        /// Databar Expanded Stacked
        /// </summary>
        public static readonly BarcodeType DatabarExpandedStacked;

        /// <summary>
        /// Databar Limited
        /// </summary>
        public static readonly BarcodeType DatabarLimited;

        /// <summary>
        /// Databar OmniDirectional
        /// </summary>
        public static readonly BarcodeType DatabarOmniDirectional;

        /// <summary>
        /// Databar Stacked
        /// </summary>
        public static readonly BarcodeType DatabarStacked;

        /// <summary>
        /// Databar Stacked OmniDirectional
        /// </summary>
        public static readonly BarcodeType DatabarStackedOmniDirectional;

        /// <summary>
        /// Databar Truncated
        /// </summary>
        public static readonly BarcodeType DatabarTruncated;

        /// <summary>
        /// DataLogic2of5 
        /// </summary>
        public static readonly BarcodeType DataLogic2of5;

        /// <summary>
        /// Deutsche Post Identcode
        /// </summary>
        public static readonly BarcodeType DeutschePostIdentcode;

        /// <summary>
        /// Deutsche Post Leitcode
        /// </summary>
        public static readonly BarcodeType DeutschePostLeitcode;

        /// <summary>
        /// DotCode
        /// </summary>
        public static readonly BarcodeType DotCode;

        /// <summary>
        /// Dutch KIX
        /// </summary>
        public static readonly BarcodeType DutchKIX;

        /// <summary>
        /// EAN8
        /// </summary>
        public static readonly BarcodeType EAN8;

        /// <summary>
        /// EAN13
        /// </summary>
        public static readonly BarcodeType EAN13;

        /// <summary>
        /// EAN 14
        /// </summary>
        public static readonly BarcodeType EAN14;

        /// <summary>
        /// GS1 Codablock F
        /// </summary>
        public static readonly BarcodeType GS1CodablockF;

        /// <summary>
        /// EAN sequence code 128
        /// </summary>
        public static readonly BarcodeType GS1Code128;

        /// <summary>
        /// GS1 Composite Bar
        /// </summary>
        public static readonly BarcodeType GS1CompositeBar;

        /// <summary>
        /// IATA 2 of 5
        /// </summary>
        public static readonly BarcodeType IATA2of5;

        /// <summary>
        /// Interleaved 2 of 5
        /// </summary>
        public static readonly BarcodeType Interleaved2of5;

        /// <summary>
        /// ISBN
        /// </summary>
        public static readonly BarcodeType ISBN;

        /// <summary>
        /// ISMN
        /// </summary>
        public static readonly BarcodeType ISMN;

        /// <summary>
        /// ISSN
        /// </summary>
        public static readonly BarcodeType ISSN;

        /// <summary>
        /// Italian Post 25
        /// </summary>
        public static readonly BarcodeType ItalianPost25;

        /// <summary>
        /// ITF14
        /// </summary>
        public static readonly BarcodeType ITF14;

        /// <summary>
        /// ITF6
        /// </summary>
        public static readonly BarcodeType ITF6;

        /// <summary>
        /// Macro Pdf417
        /// </summary>
        public static readonly BarcodeType MacroPdf417;

        /// <summary>
        /// Mailmark
        /// </summary>
        public static readonly BarcodeType Mailmark;

        /// <summary>
        /// Matrix2of5
        /// </summary>
        public static readonly BarcodeType Matrix2of5;

        /// <summary>
        /// Maxi Code
        /// </summary>
        public static readonly BarcodeType MaxiCode;

        /// <summary>
        /// Micro Pdf417
        /// </summary>
        public static readonly BarcodeType MicroPdf417;

        /// <summary>
        /// MSI
        /// </summary>
        public static readonly BarcodeType MSI;

        /// <summary>
        /// OneCode
        /// </summary>
        public static readonly BarcodeType OneCode;

        /// <summary>
        /// OPC
        /// </summary>
        public static readonly BarcodeType OPC;

        /// <summary>
        /// PatchCode
        /// </summary>
        public static readonly BarcodeType PatchCode;

        /// <summary>
        /// Pdf417
        /// </summary>
        public static readonly BarcodeType Pdf417;

        /// <summary>
        /// Pharmacode
        /// </summary>
        public static readonly BarcodeType Pharmacode;

        /// <summary>
        /// Planet
        /// </summary>
        public static readonly BarcodeType Planet;

        /// <summary>
        /// Postnet
        /// </summary>
        public static readonly BarcodeType Postnet;

        /// <summary>
        /// PZN
        /// </summary>
        public static readonly BarcodeType PZN;

        /// <summary>
        /// RM4SCC
        /// </summary>
        public static readonly BarcodeType RM4SCC;

        /// <summary>
        /// SCC14
        /// </summary>
        public static readonly BarcodeType SCC14;

        /// <summary>
        /// SingaporePost
        /// </summary>
        public static readonly BarcodeType SingaporePost;

        /// <summary>
        /// SSCC18
        /// </summary>
        public static readonly BarcodeType SSCC18;

        /// <summary>
        /// Standard2of5
        /// </summary>
        public static readonly BarcodeType Standard2of5;

        /// <summary>
        /// SwissPostParcel
        /// </summary>
        public static readonly BarcodeType SwissPostParcel;

        /// <summary>
        /// UPCA
        /// </summary>
        public static readonly BarcodeType UPCA;

        /// <summary>
        /// UPCA GS1 Code 128 Coupon
        /// </summary>
        public static readonly BarcodeType UpcaGs1Code128Coupon;

        /// <summary>
        /// UPCA GS1 Databar Coupon
        /// </summary>
        public static readonly BarcodeType UpcaGs1DatabarCoupon;

        /// <summary>
        /// UPCE
        /// </summary>
        public static readonly BarcodeType UPCE;

        /// <summary>
        /// VIN
        /// </summary>
        public static readonly BarcodeType VIN;

        /// <summary>
        /// HIBC Code 39 Labeler Implementation Guide
        /// </summary>
        public static readonly BarcodeType HIBCCode39LIC;

        /// <summary>
        /// HIBC Code 128 Labelers Implementation Guide
        /// </summary>
        public static readonly BarcodeType HIBCCode128LIC;

        /// <summary>
        /// HIBC Code 39 Package Shipping Implementation Guide
        /// </summary>
        public static readonly BarcodeType HIBCCode39PAS;

        /// <summary>
        /// HIBC Code 128 Package Shipping Implementation Guide
        /// </summary>
        public static readonly BarcodeType HIBCCode128PAS;

        /// <summary>
        /// Gs1 Dot Code
        /// </summary>
        public static readonly BarcodeType GS1DotCode;

        /// <summary>
        /// Gs1 Aztec
        /// </summary>
        public static readonly BarcodeType GS1Aztec;

        /// <summary>
        /// Gs1 MicroPdf417
        /// </summary>
        public static readonly BarcodeType GS1MicroPdf417;

        /// <summary>
        /// Code 93 Simple
        /// </summary>
        public static readonly BarcodeType Code93;

        /// <summary>
        /// Gets all barcode types.
        /// </summary>
        /// <value>
        /// All barcode types.
        /// </value>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static BarcodeType[] allTypes;

        /// <summary>
        /// The barcode type collection.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static List<BarcodeType> types;

        /// <summary>
        /// The barcode type name collection.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static List<string> typeNames;

        /// <summary>
        /// The base barcode type collection.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private static List<Aspose.BarCode.BarCodeRecognition.BaseDecodeType> decodeTypes;

        #endregion

        /// <summary>
        /// Runs once, before any member of this class is used. The three lists must exist before
        /// the first RegisterType call, because each registration appends to them. FindType also
        /// needs the Code128 field, which is only set here.
        /// </summary>
        static BarcodeTypes()
        {
            // The types and typeNames lists are filled in step, so position n of one matches
            // position n of the other. Parse finds a type by this shared position, not by its id.
            SetTypes(new List<BarcodeType>());
            SetTypeNames(new List<string>());
            SetDecodeTypes(new List<Aspose.BarCode.BarCodeRecognition.BaseDecodeType>());

            #region Initialization
            // Ids start at 0 and rise by one for each ++i. The order of the calls below therefore
            // sets each type's id and its place in AllTypes.
            int i = 0;
            // A null validator is replaced by a default BarcodeValidator in RegisterType, so every
            // registered type has a validator.
            AustralianPosteParcel = RegisterType(i, "AustralianPosteParcel", BarcodeDescriptor.OneDim, EncodeTypes.AustralianPosteParcel, DecodeType.AustralianPosteParcel, "99700160DJS123456701021502000", null);
            AustralianPost = RegisterType(++i, "AustralianPost", BarcodeDescriptor.Postal, EncodeTypes.AustraliaPost, DecodeType.AustraliaPost, "1199922233", new BarcodeValidator(10, 0, false));
            Codabar = RegisterType(++i, "Codabar", BarcodeDescriptor.OneDim, EncodeTypes.Codabar, DecodeType.Codabar, "1234567", null);
            CodablockF = RegisterType(++i, "CodablockF", BarcodeDescriptor.TwoDim, EncodeTypes.CodablockF, DecodeType.CodablockF, "1234567", null);
            Code11 = RegisterType(++i, "Code11", BarcodeDescriptor.OneDim, EncodeTypes.Code11, DecodeType.Code11, "1234567", null);
            Code128 = RegisterType(++i, "Code128", BarcodeDescriptor.OneDim, EncodeTypes.Code128, DecodeType.Code128, "12345678", null);
            Code16K = RegisterType(++i, "Code16K", BarcodeDescriptor.OneDim, EncodeTypes.Code16K, DecodeType.Code16K, "1234567", null);
            Code32 = RegisterType(++i, "Code32", BarcodeDescriptor.OneDim, EncodeTypes.Code32, DecodeType.Code32, "99700160", null);
            Code39 = RegisterType(++i, "Code39", BarcodeDescriptor.OneDim, EncodeTypes.Code39, DecodeType.Code39, "12345678", null);
            Code39FullASCII = RegisterType(++i, "Code39FullASCII", BarcodeDescriptor.OneDim, EncodeTypes.Code39FullASCII, DecodeType.Code39FullASCII, "12345678", null);
            Code93 = RegisterType(++i, "Code93", BarcodeDescriptor.OneDim, EncodeTypes.Code93, DecodeType.Code93, "12345678", null);
            DatabarExpanded = RegisterType(++i, "DatabarExpanded", BarcodeDescriptor.Databar, EncodeTypes.DatabarExpanded, DecodeType.DatabarExpanded, "12345678", null);
            DatabarExpandedStacked = RegisterType(++i, "DatabarExpandedStacked", BarcodeDescriptor.Databar, EncodeTypes.DatabarExpandedStacked, DecodeType.DatabarExpandedStacked, "12345678", null);
            DatabarLimited = RegisterType(++i, "DatabarLimited", BarcodeDescriptor.Databar, EncodeTypes.DatabarLimited, DecodeType.DatabarLimited, "12345678", null);
            DatabarOmniDirectional = RegisterType(++i, "DatabarOmniDirectional", BarcodeDescriptor.Databar, EncodeTypes.DatabarOmniDirectional, DecodeType.DatabarOmniDirectional, "12345678", null);
            DatabarStacked = RegisterType(++i, "DatabarStacked", BarcodeDescriptor.Databar, EncodeTypes.DatabarStacked, DecodeType.DatabarStacked, "12345678", null);
            DatabarStackedOmniDirectional = RegisterType(++i, "DatabarStackedOmniDirectional", BarcodeDescriptor.Databar, EncodeTypes.DatabarStackedOmniDirectional, DecodeType.DatabarStackedOmniDirectional, "12345678", null);
            DatabarTruncated = RegisterType(++i, "DatabarTruncated", BarcodeDescriptor.Databar, EncodeTypes.DatabarTruncated, DecodeType.DatabarTruncated, "12345678", null);
            DataLogic2of5 = RegisterType(++i, "DataLogic2of5", BarcodeDescriptor.Databar, EncodeTypes.DataLogic2of5, DecodeType.DataLogic2of5, "12345678", null);
            DeutschePostIdentcode = RegisterType(++i, "DeutschePostIdentcode", BarcodeDescriptor.OneDim, EncodeTypes.DeutschePostIdentcode, DecodeType.DeutschePostIdentcode, "12345678901", null);
            DeutschePostLeitcode = RegisterType(++i, "DeutschePostLeitcode", BarcodeDescriptor.OneDim, EncodeTypes.DeutschePostLeitcode, DecodeType.DeutschePostLeitcode, "1234567890123", null);
            DotCode = RegisterType(++i, "DotCode", BarcodeDescriptor.Matrix, EncodeTypes.DotCode, DecodeType.DotCode, "12345678", null);
            DutchKIX = RegisterType(++i, "DutchKIX", BarcodeDescriptor.OneDim, EncodeTypes.DutchKIX, DecodeType.DutchKIX, "12345678", null);
            EAN8 = RegisterType(++i, "EAN8", BarcodeDescriptor.OneDim, EncodeTypes.EAN8, DecodeType.EAN8, "1234567", new BarcodeValidator(7, 7, true));
            EAN13 = RegisterType(++i, "EAN13", BarcodeDescriptor.OneDim, EncodeTypes.EAN13, DecodeType.EAN13, "123456789012", new BarcodeValidator(12, 12, false));
            EAN14 = RegisterType(++i, "EAN14", BarcodeDescriptor.OneDim, EncodeTypes.EAN14, DecodeType.EAN14, "1234567890123", new BarcodeValidator(1, 0, false));
            // GS1CodablockF is read back with the plain CodablockF decoder, so that decoder is
            // listed twice in the decode list.
            GS1CodablockF = RegisterType(++i, "GS1CodablockF", BarcodeDescriptor.OneDim, EncodeTypes.GS1CodablockF, DecodeType.CodablockF, "(01)04912345123459(15)970331(30)128(10)ABC123", null);
            GS1Code128 = RegisterType(++i, "GS1Code128", BarcodeDescriptor.OneDim, EncodeTypes.GS1Code128, DecodeType.GS1Code128, "(01)04912345123459(15)970331(30)128(10)ABC123", null);
            // The composite sample holds two parts split by '|'. It is read back with the
            // GS1Code128 decoder, which is then also listed twice.
            GS1CompositeBar = RegisterType(++i, "GS1CompositeBar", BarcodeDescriptor.TwoDim, EncodeTypes.GS1CompositeBar, DecodeType.GS1Code128, "(01)03212345678906|(21)A1B2C3D4E5F6G7H8", null);
            IATA2of5 = RegisterType(++i, "IATA2of5", BarcodeDescriptor.OneDim, EncodeTypes.IATA2of5, DecodeType.IATA2of5, "1234567800000", null);
            Interleaved2of5 = RegisterType(++i, "Interleaved2of5", BarcodeDescriptor.OneDim, EncodeTypes.Interleaved2of5, DecodeType.Interleaved2of5, "1234567890123", null);
            ISBN = RegisterType(++i, "ISBN", BarcodeDescriptor.OneDim, EncodeTypes.ISBN, DecodeType.ISBN, "978123456780", null);
            ISMN = RegisterType(++i, "ISMN", BarcodeDescriptor.OneDim, EncodeTypes.ISMN, DecodeType.ISMN, "979123456780", null);
            ISSN = RegisterType(++i, "ISSN", BarcodeDescriptor.OneDim, EncodeTypes.ISSN, DecodeType.ISSN, "1234567", null);
            ItalianPost25 = RegisterType(++i, "ItalianPost25", BarcodeDescriptor.OneDim, EncodeTypes.ItalianPost25, DecodeType.ItalianPost25, "1234567890123", null);
            ITF14 = RegisterType(++i, "ITF14", BarcodeDescriptor.OneDim, EncodeTypes.ITF14, DecodeType.ITF14, "1234567800000", null);
            ITF6 = RegisterType(++i, "ITF6", BarcodeDescriptor.OneDim, EncodeTypes.ITF6, DecodeType.ITF6, "123456", null);
            MacroPdf417 = RegisterType(++i, "MacroPdf417", BarcodeDescriptor.OneDim, EncodeTypes.MacroPdf417, DecodeType.MacroPdf417, "1234567800000", null);
            // The sample is padded with five trailing spaces to 22 characters, the same 22 given
            // to its validator. Trimming the spaces would change its length.
            Mailmark = RegisterType(++i, "Mailmark", BarcodeDescriptor.Postal, EncodeTypes.Mailmark, DecodeType.Mailmark, "1124400000001XY11     ", new BarcodeValidator(22, 22, false));
            Matrix2of5 = RegisterType(++i, "Matrix2of5", BarcodeDescriptor.OneDim, EncodeTypes.Matrix2of5, DecodeType.Matrix2of5, "1234567800000", null);
            MaxiCode = RegisterType(++i, "MaxiCode", BarcodeDescriptor.Matrix, EncodeTypes.MaxiCode, DecodeType.MaxiCode, "1234567800000", null);
            MicroPdf417 = RegisterType(++i, "MicroPdf417", BarcodeDescriptor.OneDim, EncodeTypes.MicroPdf417, DecodeType.MicroPdf417, "1234567800000", null);
            MSI = RegisterType(++i, "MSI", BarcodeDescriptor.OneDim, EncodeTypes.MSI, DecodeType.MSI, "1234567800000", null);
            OneCode = RegisterType(++i, "OneCode", BarcodeDescriptor.OneDim, EncodeTypes.OneCode, DecodeType.OneCode, "2020202020202020202011111", null);
            OPC = RegisterType(++i, "OPC", BarcodeDescriptor.OneDim, EncodeTypes.OPC, DecodeType.OPC, "123456789", null);
            PatchCode = RegisterType(++i, "PatchCode", BarcodeDescriptor.OneDim, EncodeTypes.PatchCode, DecodeType.PatchCode, "Patch III", null);
            Pdf417 = RegisterType(++i, "Pdf417", BarcodeDescriptor.TwoDim, EncodeTypes.Pdf417, DecodeType.Pdf417, "1234567800000", null);
            Pharmacode = RegisterType(++i, "Pharmacode", BarcodeDescriptor.OneDim, EncodeTypes.Pharmacode, DecodeType.Pharmacode, "123456", null);
            Planet = RegisterType(++i, "Planet", BarcodeDescriptor.OneDim, EncodeTypes.Planet, DecodeType.Planet, "1234567800000", null);
            Postnet = RegisterType(++i, "Postnet", BarcodeDescriptor.OneDim, EncodeTypes.Postnet, DecodeType.Postnet, "12345678901", null);
            PZN = RegisterType(++i, "PZN", BarcodeDescriptor.OneDim, EncodeTypes.PZN, DecodeType.PZN, "123456", null);
            RM4SCC = RegisterType(++i, "RM4SCC", BarcodeDescriptor.OneDim, EncodeTypes.RM4SCC, DecodeType.RM4SCC, "1234567800000", null);
            SCC14 = RegisterType(++i, "SCC14", BarcodeDescriptor.OneDim, EncodeTypes.SCC14, DecodeType.SCC14, "1234567890123", null);
            // SingaporePost uses DecodeType.None. It still goes into the decode list, because
            // RegisterType only skips a null decode type.
            SingaporePost = RegisterType(++i, "SingaporePost", BarcodeDescriptor.OneDim, EncodeTypes.SingaporePost, DecodeType.None, "123456", null);
            SSCC18 = RegisterType(++i, "SSCC18", BarcodeDescriptor.OneDim, EncodeTypes.SSCC18, DecodeType.SSCC18, "12345678901234567", null);
            Standard2of5 = RegisterType(++i, "Standard2of5", BarcodeDescriptor.OneDim, EncodeTypes.Standard2of5, DecodeType.Standard2of5, "1234567800000", null);
            SwissPostParcel = RegisterType(++i, "SwissPostParcel", BarcodeDescriptor.OneDim, EncodeTypes.SwissPostParcel, DecodeType.SwissPostParcel, "123456789012345678", null);
            UPCA = RegisterType(++i, "UPCA", BarcodeDescriptor.OneDim, EncodeTypes.UPCA, DecodeType.UPCA, "12345678000", new BarcodeValidator(1, 0, false));
            // Both coupon types decode as UPCA, so one decoded UPCA result can stand for any of
            // three registered types.
            UpcaGs1Code128Coupon = RegisterType(++i, "UpcaGs1Code128Coupon", BarcodeDescriptor.OneDim, EncodeTypes.UpcaGs1Code128Coupon, DecodeType.UPCA, "514141100906(8102)03", new BarcodeValidator(1, 0, false));
            UpcaGs1DatabarCoupon = RegisterType(++i, "UpcaGs1DatabarCoupon", BarcodeDescriptor.OneDim, EncodeTypes.UpcaGs1DatabarCoupon, DecodeType.UPCA, "514141100906(8102)03", new BarcodeValidator(1, 0, false));
            UPCE = RegisterType(++i, "UPCE", BarcodeDescriptor.OneDim, EncodeTypes.UPCE, DecodeType.UPCE, "123456", new BarcodeValidator(1, 0, false));
            VIN = RegisterType(++i, "VIN", BarcodeDescriptor.OneDim, EncodeTypes.VIN, DecodeType.VIN, "1M8GDM9AXKP042788", new BarcodeValidator(17, false));
            HIBCCode39LIC = RegisterType(++i, "HIBCCode39LIC", BarcodeDescriptor.OneDim, EncodeTypes.HIBCCode39LIC, DecodeType.HIBCCode39LIC, "A123PROD38612", null);
            HIBCCode128LIC = RegisterType(++i, "HIBCCode128LIC", BarcodeDescriptor.OneDim, EncodeTypes.HIBCCode128LIC, DecodeType.HIBCCode128LIC, "A123PROD38612", null);
            HIBCCode39PAS = RegisterType(++i, "HIBCCode39PAS", BarcodeDescriptor.OneDim, EncodeTypes.HIBCCode39PAS, DecodeType.HIBCCode39PAS, "A123PROD38612", null);
            HIBCCode128PAS = RegisterType(++i, "HIBCCode128PAS", BarcodeDescriptor.OneDim, EncodeTypes.HIBCCode128PAS, DecodeType.HIBCCode128PAS, "A123PROD38612", null);
            GS1DotCode = RegisterType(++i, "GS1DotCode", BarcodeDescriptor.Matrix, EncodeTypes.GS1DotCode, DecodeType.GS1DotCode, "(01)04912345123459(15)970331(30)128(10)ABC123", null);
            GS1Aztec = RegisterType(++i, "GS1Aztec", BarcodeDescriptor.TwoDim, EncodeTypes.GS1Aztec, DecodeType.GS1Aztec, "(01)01234567890128(17)250101(10)ABC123", null);
            GS1MicroPdf417 = RegisterType(++i, "GS1MicroPdf417", BarcodeDescriptor.TwoDim, EncodeTypes.GS1MicroPdf417, DecodeType.GS1MicroPdf417, "(01)01234567890128(17)250101(10)ABC123", null);
            #endregion

            // Takes a copy of the list after all the registrations above. A later RegisterType
            // call still appends to types and typeNames, so Parse sees the new type, but AllTypes,
            // FindType and ContainsTypeName do not.
            SetAllTypes(GetTypes().ToArray());
        }

        #region Properties
        /// <summary>
        /// Gets all barcode types.
        /// </summary>
        /// <value>
        /// All barcode types.
        /// </value>
        public static BarcodeType[] AllTypes {
            get
            {
                // Returns the same array every time rather than a fresh copy. A change a caller
                // makes to an element is seen by every later reader, including FindType.
                return allTypes;
            }
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Only the static constructor calls this, after all registrations are done.
        /// </summary>
        private static void SetAllTypes(BarcodeType[] value) {
            allTypes = value;
        }

        /// <summary>
        /// Parse value and returns the parsed <see cref="BarcodeType"/>.
        /// </summary>
        /// <param name="parsingType">
        /// Name of the type.
        /// </param>
        /// <returns>
        /// Parsed <see cref="BarcodeType"/> object.
        /// </returns>
        public static BarcodeType Parse(string parsingType)
        {
            // Stays null unless a registered type's name matches the input exactly.
            BarcodeType result = null;

            // List.Contains and IndexOf compare with the default string equality, which is ordinal
            // and case-sensitive. "code128" is not found, and a null name takes the error path. If
            // a name were registered twice, IndexOf would return the first one.
            if (GetTypeNames().Contains(parsingType))
            {
                int foundIndex = GetTypeNames().IndexOf(parsingType);

                // if for some reason index access is out of bounds, fail.
                if (foundIndex >= 0 && foundIndex < GetTypes().Count)
                {
                    result = GetTypes()[foundIndex];
                    // A second check that the entry found at that position really has the asked
                    // name. It guards against typeNames and types getting out of step.
                    if (!result.TypeName.Equals(parsingType))
                    {
                        result = null;
                    }
                }
            }

            if (result == null)
            {
                // Every failed lookup is passed to ErrorReporter2.agdo with the name given.
                // TryParse catches any exception from this path.
                ErrorReporter2.agdo("GALNORAS.SIGNATURE.BARCODE.VALIDATION.PARSEERROR", new object[] { parsingType });
            }

            return result;
        }

        /// <summary>
        /// Tries to parse value and returns the parsed <see cref="BarcodeType"/>.
        /// If parse failed null returned.
        /// </summary>
        /// <param name="parsingType">
        /// Name of the type.
        /// </param>
        /// <returns>
        /// Parsed <see cref="BarcodeType"/> object or null.
        /// </returns>
        public static BarcodeType TryParse(string parsingType)
        {
            BarcodeType result = null;
            try
            {
                // An exception from Parse, including one raised by the error report, is turned
                // into a null result.
                result = Parse(parsingType);
            }
            catch
            {
                // Any caught exception, whatever its type, gives null, so the caller cannot tell
                // an unknown name from another failure.
                result = null;
            }

            return result;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Gets the barcode type collection.
        /// </summary>
        /// <returns>
        /// The <see cref="List"/>.
        /// </returns>
        private static List<BarcodeType> GetTypes() {
            return types;
        }

        /// <summary>
        /// Sets the barcode type collection.
        /// </summary>
        /// <param name="value">
        /// The <see cref="List"/>.
        /// </param>
        private static void SetTypes(List<BarcodeType> value) {
            types = value;
        }

        /// <summary>
        /// Gets the barcode type name collection.
        /// </summary>
        /// <returns>
        /// The <see cref="List"/>.
        /// </returns>
        private static List<string> GetTypeNames() {
            return typeNames;
        }

        /// <summary>
        /// Sets the barcode type name collection.
        /// </summary>
        /// <param name="value">
        /// The <see cref="List"/>.
        /// </param>
        private static void SetTypeNames(List<string> value) {
            typeNames = value;
        }

        /// <summary>
        /// Gets the base barcode type collection.
        /// </summary>
        /// <returns>
        /// The <see cref="List"/>.
        /// </returns>
        internal static List<BaseDecodeType> GetDecodeTypes() {
            return decodeTypes;
        }

        /// <summary>
        /// Sets the base barcode type collection.
        /// </summary>
        /// <param name="value">
        /// The <see cref="List"/>.
        /// </param>
        internal static void SetDecodeTypes(List<BaseDecodeType> value) {
            decodeTypes = value;
        }

        /// <summary>
        /// The create barcode type.
        /// </summary>
        /// <param name="id">
        /// The id.
        /// </param>
        /// <param name="typeName">
        /// The type name.
        /// </param>
        /// <param name="descriptor">
        /// The descriptor.
        /// </param>
        /// <param name="encodeType">
        /// The encode type.
        /// </param>
        /// <param name="decodeType">
        /// The decode type.
        /// </param>
        /// <param name="testValue">
        /// The test value.
        /// </param>
        /// <param name="validator">
        /// The validator.
        /// </param>
        /// <returns>
        /// The <see cref="BarcodeType"/>.
        /// </returns>
        internal static BarcodeType RegisterType(int id, string typeName, BarcodeDescriptor descriptor, SymbologyEncodeType encodeType, SingleDecodeType decodeType, string testValue, BarcodeValidator validator)
        {
            // Create new barcode type
            var barcodeType = BarcodeType.Create(id, typeName, descriptor, encodeType, decodeType, testValue, validator ?? new BarcodeValidator());

            // Add to types
            GetTypes().Add(barcodeType);
            // The name must be added right after the type so both lists keep the same positions.
            // Parse depends on this.
            GetTypeNames().Add(typeName);

            // Only non-null decode types are collected. The decode list therefore need not line up
            // with types by position, and it can hold the same decoder more than once.
            if (decodeType != null)
            {
                GetDecodeTypes().Add(decodeType);
            }

            // retrun created barcode type
            return barcodeType;
        }

        /// <summary>
        /// Get the found barcode type by name.
        /// </summary>
        /// <param name="name">
        /// Barcode type name.
        /// </param>
        /// <returns>
        /// Found barcode type or <c>Code128</c> if not range.
        /// </returns>
        internal static BarcodeType FindType(string name)
        {
            // Code128 is the fallback for a null, empty or unmatched name. For example,
            // FindType("EAN13") returns EAN13, but FindType("ean13") returns Code128 because the
            // match is case-sensitive. Call ContainsTypeName first to tell a real match from this
            // fallback.
            BarcodeType result = Code128;
            if (!string.IsNullOrEmpty(name))
            {
                // Searches the AllTypes copy, so it only finds types registered in the static
                // constructor. The first match in registration order wins.
                foreach (BarcodeType type in AllTypes)
                {
                    if (type.TypeName.Equals(name))
                    {
                        result = type;
                        break;
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// Uses the same exact, case-sensitive match over AllTypes as FindType, but returns false
        /// where FindType would fall back to Code128. A null or empty name gives false without
        /// searching.
        /// </summary>
        internal static bool ContainsTypeName(string name) {
            bool result = false;
            if (!string.IsNullOrEmpty(name))
            {
                result = AllTypes.Any(type => type.TypeName.Equals(name));
            }
            return result;
        }
        #endregion
    }
}
