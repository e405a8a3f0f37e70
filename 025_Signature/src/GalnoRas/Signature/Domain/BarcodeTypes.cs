/*
 * Builds a fixed registry of barcode symbologies once and answers lookups against it by name. The
 * static constructor walks a local alias array with a running index j. For each entry it calls
 * RegisterType, which creates a BarcodeType from an id, name, category, Aspose encode and decode
 * type, regex resource and text rules. RegisterType appends the new type to a type list and a name
 * list that are kept in step, and collects its decode type. After the last registration the type
 * list is copied into the array behind AllTypes. Parse and TryParse map a name back to its
 * registered instance through the two parallel lists, and DecodeTypes hands out the collected
 * decode types.
 */
namespace GalnoRas.Signature.Domain
{
    using Aspose.BarCode.BarCodeRecognition;
    using Aspose.BarCode.Generation;
    using System.Collections.Generic;

    /// <summary>
    /// All state is static and is filled by the static constructor, which the runtime runs before
    /// the first access to any static field, property or method here, so callers never see the
    /// lists half built.
    /// </summary>
    public static class BarcodeTypes
    {
        #region Public Static Fields

        /// <summary>
        /// Each public field is assigned exactly once, by a RegisterType call in the static
        /// constructor, and holds the same instance that sits in the type list, so Parse and
        /// AllTypes hand back these very objects rather than copies.
        /// </summary>
        public static readonly BarcodeType AustralianPosteParcel;

        public static readonly BarcodeType AustralianPost;

        public static readonly BarcodeType Codabar;

        public static readonly BarcodeType CodablockF;

        public static readonly BarcodeType Code11;

        public static readonly BarcodeType Code128;

        public static readonly BarcodeType Code16K;

        public static readonly BarcodeType Code32;

        public static readonly BarcodeType Code39Standard;

        public static readonly BarcodeType Code39Extended;

        public static readonly BarcodeType Code93Standard;

        public static readonly BarcodeType Code93Extended;

        public static readonly BarcodeType DatabarExpanded;

        public static readonly BarcodeType DatabarExpandedStacked;

        public static readonly BarcodeType DatabarLimited;

        public static readonly BarcodeType DatabarOmniDirectional;

        public static readonly BarcodeType DatabarStacked;

        public static readonly BarcodeType DatabarStackedOmniDirectional;

        public static readonly BarcodeType DatabarTruncated;

        public static readonly BarcodeType DataLogic2of5;

        public static readonly BarcodeType DeutschePostIdentcode;

        public static readonly BarcodeType DeutschePostLeitcode;

        public static readonly BarcodeType DotCode;

        public static readonly BarcodeType DutchKIX;

        public static readonly BarcodeType EAN8;

        public static readonly BarcodeType EAN13;

        public static readonly BarcodeType EAN14;

        public static readonly BarcodeType GS1CodablockF;

        public static readonly BarcodeType GS1Code128;

        public static readonly BarcodeType IATA2of5;

        public static readonly BarcodeType Interleaved2of5;

        public static readonly BarcodeType ISBN;

        public static readonly BarcodeType ISMN;

        public static readonly BarcodeType ISSN;

        public static readonly BarcodeType ItalianPost25;

        public static readonly BarcodeType ITF14;

        public static readonly BarcodeType ITF6;

        public static readonly BarcodeType MacroPdf417;

        public static readonly BarcodeType Matrix2of5;

        public static readonly BarcodeType MaxiCode;

        public static readonly BarcodeType MicroPdf417;

        public static readonly BarcodeType MSI;

        public static readonly BarcodeType OneCode;

        public static readonly BarcodeType OPC;

        public static readonly BarcodeType PatchCode;

        public static readonly BarcodeType Pdf417;

        public static readonly BarcodeType Pharmacode;

        public static readonly BarcodeType Planet;

        public static readonly BarcodeType Postnet;

        public static readonly BarcodeType PZN;

        public static readonly BarcodeType RM4SCC;

        public static readonly BarcodeType SCC14;

        public static readonly BarcodeType SingaporePost;

        public static readonly BarcodeType SSCC18;

        public static readonly BarcodeType Standard2of5;

        public static readonly BarcodeType SwissPostParcel;

        public static readonly BarcodeType UPCA;

        public static readonly BarcodeType UpcaGs1Code128Coupon;

        public static readonly BarcodeType UpcaGs1DatabarCoupon;

        public static readonly BarcodeType UPCE;

        public static readonly BarcodeType VIN;

        #endregion

        #region Fields

        /// <summary>
        /// Backing array for AllTypes: a copy of the type list taken at the end of the static
        /// constructor, and the same array object on every read of the property.
        /// </summary>
        private static BarcodeType[] allTypes;
        /// <summary>
        /// Types in registration order; entry k here and entry k in allTypeNames come from the same
        /// RegisterType call, which is the invariant Parse relies on to turn a name index into a
        /// type.
        /// </summary>
        private static List<BarcodeType> allTypesList;
        /// <summary>
        /// Names in registration order, one per registration, parallel to allTypesList and searched
        /// by Parse.
        /// </summary>
        private static List<string> allTypeNames;
        /// <summary>
        /// Decode types of every registration whose decodeType was not null, in registration order;
        /// nothing is de-duplicated, so a decoder shared by several registrations appears once for
        /// each of them.
        /// </summary>
        private static List<BaseDecodeType> allZaldeTorecodeTypes;
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Runs once per application domain; the registration order here fixes ids, list positions
        /// and the order of AllTypes and of the decode list, so reordering blocks changes every
        /// index-based result.
        /// </summary>
        static BarcodeTypes()
        {
            // The lists must exist before the first RegisterType call, since it appends to them
            // without checking for null.
            allTypesList = new List<BarcodeType>();
            allTypeNames = new List<string>();
            allZaldeTorecodeTypes = new List<BaseDecodeType>();

            // Single counter that serves as id, alias index and list position at once: the k-th
            // registration gets id k and aliases[k] and lands at position k in both lists. For
            // example, after AustralianPosteParcel and AustralianPost j is 2, so Codabar is
            // created with id 2 and aliases[2].
            int j = 0;

            // Names are taken by position, not by the field being assigned, so this array's order
            // has to follow the order of the RegisterType calls below; adding a type means
            // inserting its alias at the same position as its registration block.
            string[] aliases =
            {
                "AustralianPosteParcel",
                "AustralianPost",
                "Codabar",
                "CodablockF",
                "Code11",
                "Code128",
                "Code16K",
                "Code32",
                "Code39Extended",
                "Code39Standard",
                "Code93Extended",
                "Code93Standard",
                "DatabarExpanded",
                "DatabarExpandedStacked",
                "DatabarLimited",
                "DatabarOmniDirectional",
                "DatabarStacked",
                "DatabarStackedOmniDirectional",
                "DatabarTruncated",
                "DataLogic2of5",
                "DeutschePostIdentcode",
                "DeutschePostLeitcode",
                "DotCode",
                "DutchKIX",
                "EAN8",
                "EAN13",
                "EAN14",
                "GS1CodablockF",
                "GS1Code128",
                "IATA2of5",
                "Interleaved2of5",
                "ISBN",
                "ISMN",
                "ISSN",
                "ItalianPost25",
                "ITF14",
                "ITF6",
                "MacroPdf417",
                "Matrix2of5",
                "MaxiCode",
                "MicroPdf417",
                "MSI",
                "OneCode",
                "OPC",
                "PatchCode",
                "Pdf417",
                "Pharmacode",
                "Planet",
                "Postnet",
                "PZN",
                "RM4SCC",
                "SCC14",
                "SingaporePost",
                "SSCC18",
                "Standard2of5",
                "SwissPostParcel",
                "UPCA",
                "UpcaGs1Code128Coupon",
                "UpcaGs1DatabarCoupon",
                "UPCE",
                "VIN"
            };


            // Every block repeats one pattern: register with the current j, then increment j.
            // Leaving out an increment would give two registrations the same id and alias, and
            // Parse could only ever return the first of them, because IndexOf stops at the first
            // match. Most blocks pass a parameterless BarcodeTextRules.
            AustralianPosteParcel = RegisterType(
                j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.AustralianPosteParcel,
                DecodeType.AustralianPosteParcel,
                Resources.Regex_AustralianPosteParcel,
                new BarcodeTextRules());
            // Incrementing after each registration rather than before keeps the first type at id 0
            // and aliases[0].
            j++;

            // The only registration in the Postal category, and one of the few with explicit
            // text-rule values, here (10, 0, false).
            AustralianPost = RegisterType(
                j,
                aliases[j],
                BarcodeCategory.Postal,
                EncodeTypes.AustraliaPost,
                DecodeType.AustraliaPost,
                Resources.Regex_AustraliaPost,
                new BarcodeTextRules(10, 0, false));
            j++;

            Codabar = RegisterType(
                j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.Codabar,
                DecodeType.Codabar,
                Resources.Regex_Codabar,
                new BarcodeTextRules());
            j++;

            // First of the three registrations in the Type2D category; DotCode and Pdf417 are the
            // others.
            CodablockF = RegisterType(
                j,
                aliases[j],
                BarcodeCategory.Type2D,
                EncodeTypes.CodablockF,
                DecodeType.CodablockF,
                Resources.Regex_Codabar,
                new BarcodeTextRules());
            j++;

            Code11 = RegisterType(
                j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.Code11,
                DecodeType.Code11,
                Resources.Regex_Codabar,
                new BarcodeTextRules());
            j++;

            Code128 = RegisterType(
                j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.Code128,
                DecodeType.Code128,
                Resources.Regex_Code128,
                new BarcodeTextRules());

            j++;

            Code16K = RegisterType(
                j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.Code16K,
                DecodeType.Code16K,
                Resources.Regex_Codabar,
                new BarcodeTextRules());
            j++;

            Code32 = RegisterType(
                j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.Code32,
                DecodeType.Code32,
                Resources.Regex_Code32,
                new BarcodeTextRules());
            j++;

            Code39Standard = RegisterType(
                j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.Code39Standard,
                DecodeType.Code39Standard,
                Resources.Regex_Code128,
                new BarcodeTextRules());
            j++;

            Code39Extended = RegisterType(
                j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.Code39Extended,
                DecodeType.Code39Extended,
                Resources.Regex_Code128,
                new BarcodeTextRules());
            j++;

            Code93Standard = RegisterType(
                j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.Code93Standard,
                DecodeType.Code93Standard,
                Resources.Regex_Code128,
                new BarcodeTextRules());
            j++;

            Code93Extended = RegisterType(
                j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.Code93Extended,
                DecodeType.Code93Extended,
                Resources.Regex_Code128,
                new BarcodeTextRules());
            j++;

            // DatabarExpanded through DataLogic2of5 form the run of registrations placed in the
            // Databar category.
            DatabarExpanded = RegisterType(
                j,
                aliases[j],
                BarcodeCategory.Databar,
                EncodeTypes.DatabarExpanded,
                DecodeType.DatabarExpanded,
                Resources.Regex_Code128,
                new BarcodeTextRules());
            j++;

            DatabarExpandedStacked = RegisterType(
                j,
                aliases[j],
                BarcodeCategory.Databar,
                EncodeTypes.DatabarExpandedStacked,
                DecodeType.DatabarExpandedStacked,
                Resources.Regex_Code128,
                new BarcodeTextRules());
            j++;

            DatabarLimited = RegisterType(
                j,
                aliases[j],
                BarcodeCategory.Databar,
                EncodeTypes.DatabarLimited,
                DecodeType.DatabarLimited,
                Resources.Regex_Code128,
                new BarcodeTextRules());
            j++;

            DatabarOmniDirectional = RegisterType(
                j,
                aliases[j],
                BarcodeCategory.Databar,
                EncodeTypes.DatabarOmniDirectional,
                DecodeType.DatabarOmniDirectional,
                Resources.Regex_Code128,
                new BarcodeTextRules());
            j++;

            DatabarStacked = RegisterType(
                j,
                aliases[j],
                BarcodeCategory.Databar,
                EncodeTypes.DatabarStacked,
                DecodeType.DatabarStacked,
                Resources.Regex_Code128,
                new BarcodeTextRules());
            j++;

            DatabarStackedOmniDirectional = RegisterType(
                j,
                aliases[j],
                BarcodeCategory.Databar,
                EncodeTypes.DatabarStackedOmniDirectional,
                DecodeType.DatabarStackedOmniDirectional,
                Resources.Regex_Code128,
                new BarcodeTextRules());
            j++;

            DatabarTruncated = RegisterType(
                j,
                aliases[j],
                BarcodeCategory.Databar,
                EncodeTypes.DatabarTruncated,
                DecodeType.DatabarTruncated,
                Resources.Regex_Code128,
                new BarcodeTextRules());
            j++;

            DataLogic2of5 = RegisterType(
                j,
                aliases[j],
                BarcodeCategory.Databar,
                EncodeTypes.DataLogic2of5,
                DecodeType.DataLogic2of5,
                Resources.Regex_Code128,
                new BarcodeTextRules());
            j++;

            DeutschePostIdentcode = RegisterType(
                j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.DeutschePostIdentcode,
                DecodeType.DeutschePostIdentcode,
                Resources.Regex_DeutschePostIdentcode,
                new BarcodeTextRules());
            j++;

            DeutschePostLeitcode = RegisterType(
                j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.DeutschePostLeitcode,
                DecodeType.DeutschePostLeitcode,
                Resources.Regex_SCC14,
                new BarcodeTextRules());
            j++;

            DotCode = RegisterType(
                j,
                aliases[j],
                BarcodeCategory.Type2D,
                EncodeTypes.DotCode,
                DecodeType.DotCode,
                Resources.Regex_Code128,
                new BarcodeTextRules());
            j++;

            DutchKIX = RegisterType(
                j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.DutchKIX,
                DecodeType.DutchKIX,
                Resources.Regex_Code128,
                new BarcodeTextRules());
            j++;

            // EAN8 and EAN13 pass explicit rule values, (7, 7, true) and (12, 12, false), instead
            // of the defaults; whatever they govern is applied inside BarcodeTextRules and
            // BarcodeType, not here.
            EAN8 = RegisterType(
                j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.EAN8,
                DecodeType.EAN8,
                Resources.Regex_Codabar,
                new BarcodeTextRules(7, 7, true));
            j++;

            EAN13 = RegisterType(
                j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.EAN13,
                DecodeType.EAN13,
                Resources.Regex_EAN13,
                new BarcodeTextRules(12, 12, false));
            j++;

            // EAN14 opens the group that passes (1, 0, false); UPCA, both UPC-A coupon types and
            // UPCE use the same values.
            EAN14 = RegisterType(j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.EAN14,
                DecodeType.EAN14,
                Resources.Regex_SCC14,
                new BarcodeTextRules(1, 0, false));
            j++;

            // Has its own encode type but decodes with DecodeType.CodablockF, the decoder the
            // CodablockF entry already registered, so that decoder appears twice in the decode
            // list.
            GS1CodablockF = RegisterType(j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.GS1CodablockF,
                DecodeType.CodablockF,
                Resources.Regex_GS1Code128,
                new BarcodeTextRules());
            j++;

            GS1Code128 = RegisterType(j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.GS1Code128,
                DecodeType.GS1Code128,
                Resources.Regex_GS1Code128,
                new BarcodeTextRules());
            j++;

            IATA2of5 = RegisterType(j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.IATA2of5,
                DecodeType.IATA2of5,
                Resources.Regex_ItalianPost25,
                new BarcodeTextRules());
            j++;

            Interleaved2of5 = RegisterType(j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.Interleaved2of5,
                DecodeType.Interleaved2of5,
                Resources.Regex_SCC14,
                new BarcodeTextRules());
            j++;

            ISBN = RegisterType(j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.ISBN,
                DecodeType.ISBN,
                Resources.Regex_ISBN,
                new BarcodeTextRules());
            j++;

            ISMN = RegisterType(j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.ISMN,
                DecodeType.ISMN,
                Resources.Regex_ISMN,
                new BarcodeTextRules());
            j++;

            ISSN = RegisterType(j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.ISSN,
                DecodeType.ISSN,
                Resources.Regex_Codabar,
                new BarcodeTextRules());
            j++;

            ItalianPost25 = RegisterType(j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.ItalianPost25,
                DecodeType.ItalianPost25,
                Resources.Regex_SCC14,
                new BarcodeTextRules());
            j++;

            ITF14 = RegisterType(j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.ITF14,
                DecodeType.ITF14,
                Resources.Regex_ItalianPost25,
                new BarcodeTextRules());
            j++;

            ITF6 = RegisterType(j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.ITF6,
                DecodeType.ITF6,
                Resources.Regex_ItalianPost,
                new BarcodeTextRules());
            j++;

            MacroPdf417 = RegisterType(j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.MacroPdf417,
                DecodeType.MacroPdf417,
                Resources.Regex_ItalianPost25,
                new BarcodeTextRules());
            j++;

            Matrix2of5 = RegisterType(j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.Matrix2of5,
                DecodeType.Matrix2of5,
                Resources.Regex_ItalianPost25,
                new BarcodeTextRules());
            j++;

            MaxiCode = RegisterType(j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.MaxiCode,
                DecodeType.MaxiCode,
                Resources.Regex_ItalianPost25,
                new BarcodeTextRules());
            j++;

            MicroPdf417 = RegisterType(j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.MicroPdf417,
                DecodeType.MicroPdf417,
                Resources.Regex_ItalianPost25,
                new BarcodeTextRules());
            j++;

            MSI = RegisterType(j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.MSI,
                DecodeType.MSI,
                Resources.Regex_ItalianPost25,
                new BarcodeTextRules());
            j++;

            OneCode = RegisterType(j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.OneCode,
                DecodeType.OneCode,
                Resources.Regex_OneCode,
                new BarcodeTextRules());
            j++;

            OPC = RegisterType(j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.OPC,
                DecodeType.OPC,
                Resources.Regex_OPC,
                new BarcodeTextRules());
            j++;

            PatchCode = RegisterType(j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.PatchCode,
                DecodeType.PatchCode,
                Resources.Regex_PatchCode,
                new BarcodeTextRules());
            j++;

            Pdf417 = RegisterType(j,
                aliases[j],
                BarcodeCategory.Type2D,
                EncodeTypes.Pdf417,
                DecodeType.Pdf417,
                Resources.Regex_ItalianPost25,
                new BarcodeTextRules());
            j++;

            Pharmacode = RegisterType(j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.Pharmacode,
                DecodeType.Pharmacode,
                Resources.Regex_ItalianPost,
                new BarcodeTextRules());
            j++;

            Planet = RegisterType(j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.Planet,
                DecodeType.Planet,
                Resources.Regex_ItalianPost25,
                new BarcodeTextRules());
            j++;

            Postnet = RegisterType(j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.Postnet,
                DecodeType.Postnet,
                Resources.Regex_DeutschePostIdentcode,
                new BarcodeTextRules());
            j++;

            PZN = RegisterType(j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.PZN,
                DecodeType.PZN,
                Resources.Regex_ItalianPost,
                new BarcodeTextRules());
            j++;

            RM4SCC = RegisterType(j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.RM4SCC,
                DecodeType.RM4SCC,
                Resources.Regex_ItalianPost25,
                new BarcodeTextRules());
            j++;

            SCC14 = RegisterType(j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.SCC14,
                DecodeType.SCC14,
                Resources.Regex_SCC14,
                new BarcodeTextRules());
            j++;

            // Registered with DecodeType.None instead of a decoder of its own; whether that value
            // lands in the decode list depends only on the null check in RegisterType.
            SingaporePost = RegisterType(j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.SingaporePost,
                DecodeType.None,
                Resources.Regex_ItalianPost,
                new BarcodeTextRules());
            j++;

            SSCC18 = RegisterType(j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.SSCC18,
                DecodeType.SSCC18,
                Resources.Regex_SSCC18,
                new BarcodeTextRules());
            j++;

            Standard2of5 = RegisterType(j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.Standard2of5,
                DecodeType.Standard2of5,
                Resources.Regex_ItalianPost25,
                new BarcodeTextRules());
            j++;

            SwissPostParcel = RegisterType(j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.SwissPostParcel,
                DecodeType.SwissPostParcel,
                Resources.Regex_SwissPostParcel,
                new BarcodeTextRules());
            j++;

            // DecodeType.UPCA is passed here and again by the two coupon registrations that
            // follow, so it is collected three times into the decode list while each coupon keeps
            // its own encode type.
            UPCA = RegisterType(j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.UPCA,
                DecodeType.UPCA,
                Resources.Regex_EAN14,
                new BarcodeTextRules(1, 0, false));
            j++;

            UpcaGs1Code128Coupon = RegisterType(j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.UpcaGs1Code128Coupon,
                DecodeType.UPCA,
                Resources.Regex_UpcaCoupon,
                new BarcodeTextRules(1, 0, false));
            j++;

            UpcaGs1DatabarCoupon = RegisterType(j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.UpcaGs1DatabarCoupon,
                DecodeType.UPCA,
                Resources.Regex_UpcaCoupon,
                new BarcodeTextRules(1, 0, false));
            j++;

            UPCE = RegisterType(j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.UPCE,
                DecodeType.UPCE,
                Resources.Regex_ItalianPost,
                new BarcodeTextRules(1, 0, false));
            j++;

            // Last registration: it uses the two-argument BarcodeTextRules overload, and no j++
            // follows it, so it holds id 60 and aliases[60]; a type appended after it needs an
            // increment added first.
            VIN = RegisterType(j,
                aliases[j],
                BarcodeCategory.Type1D,
                EncodeTypes.VIN,
                DecodeType.VIN,
                Resources.Regex_VIN,
                new BarcodeTextRules(17, false));

            // Copies the finished list into the AllTypes array. RegisterType is internal and can
            // still be called later; such later types reach Parse and DecodeTypes through the
            // lists but never appear in this array, which is not rebuilt.
            AllTypes = allTypesList.ToArray();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Every registered type in registration order, from AustralianPosteParcel to VIN. The
        /// getter returns the shared array itself, so writing into an element changes what all
        /// later callers see; only this class can replace the array.
        /// </summary>
        public static BarcodeType[] AllTypes
        {
            get
            {
                return allTypes;
            }

            private set
            {
                allTypes = value;
            }
        }

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Maps a name to its registered type by exact, case-sensitive match. Example: "EAN13" sits
        /// at index 25 of the name list, so the type at index 25 is returned; "ean13", an empty
        /// string or null finds nothing and goes to the error path.
        /// </summary>
        public static BarcodeType Parse(string parsingType)
        {
            BarcodeType result = null;
            // List<string>.Contains compares with the default string equality, which is ordinal
            // and case-sensitive.
            if (allTypeNames.Contains(parsingType))
            {
                // IndexOf returns the first matching position, so if a name were ever registered
                // twice only its earliest type could be found.
                int index = allTypeNames.IndexOf(parsingType);
                // Keeps the lookup inside the type list, which holds as long as both lists are
                // appended together by RegisterType.
                if (index >= 0 && index < allTypesList.Count)
                {
                    result = allTypesList[index];

                    // A second check against the type's own TypeName with case-sensitive
                    // string.Equals: a hit whose stored TypeName differs from the requested text
                    // is dropped and treated like an unknown name.
                    if (!result.TypeName.Equals(parsingType))
                    {
                        result = null;
                    }
                }
            }
            if (result == null)
            {
                // Reports the unknown name through SignatureErrors, passing it as the only format
                // argument; if that call returns instead of throwing, the method returns null.
                SignatureErrors.ThrowFormatted(Resources.Exception_ThereIsNoSuchType, new object[] { parsingType });
            }
            return result;
        }

        /// <summary>
        /// Same lookup as Parse, but any exception from it is swallowed and turned into null, so
        /// callers test the result for null instead of catching.
        /// </summary>
        public static BarcodeType TryParse(string parsingType)
        {
            BarcodeType result;
            try
            {
                result = Parse(parsingType);
            }
            catch
            {
                result = null;
            }

            return result;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the shared list itself, not a copy: callers see later registrations, and
        /// anything they add or remove changes the list for everyone.
        /// </summary>
        internal static List<BaseDecodeType> DecodeTypes()
        {
            return allZaldeTorecodeTypes;
        }

        /// <summary>
        /// Creates a type and records it in the registry. The type list and the name list are
        /// appended together so their indices stay aligned; the decode list is appended only for a
        /// non-null decodeType, so its positions do not line up with the other two.
        /// </summary>
        internal static BarcodeType RegisterType(
            int id,
            string name,
            BarcodeCategory type,
            SymbologyEncodeType encodeType,
            SingleDecodeType decodeType,
            string regex,
            BarcodeTextRules checksum)
        {
            // All arguments go to BarcodeType.Create unchanged; this method adds no validation of
            // its own, so a duplicate name or id is accepted.
            var barcodeType = BarcodeType.Create(id, name, type, encodeType, decodeType, regex, checksum);

            allTypesList.Add(barcodeType);
            allTypeNames.Add(name);

            if (decodeType != null)
                allZaldeTorecodeTypes.Add(decodeType);

            return barcodeType;
        }

        #endregion

    }
}
