/*
 * Wraps a one-byte document-format code from 0 to 92 in a value type, with named static instances
 * for the codes. GetName, GetFamily and GetSortKey each switch on the code to give a display name,
 * a SourceFileKind group and an ordering key. Equality compares the raw code, while CompareTo
 * orders only by the sort key. The three To…Format methods turn specific codes into presentation,
 * e-book or email enumeration values and throw NotSupportedException for any other code.
 * AllFormats yields every code in numeric order through a new enumerator on each pass.
 */
using System;
using System.Diagnostics;
using System.Collections;
using System.Collections.Generic;
using GalnoRas.Editor.Formats;

/// <summary>
/// The single byte field is the whole state. So default(DocumentFormat3) has code 0 and equals
/// Unknown, and copies of an instance are interchangeable.
/// </summary>
internal struct DocumentFormat3 : IEquatable<DocumentFormat3>, IComparable<DocumentFormat3>
{
    /// <summary>
    /// Keeps no state of its own. Each GetEnumerator call returns a new FormatEnumerator, so
    /// repeated or nested foreach loops over AllFormats never share a position.
    /// </summary>
    public sealed class FormatCollection : IEnumerable<DocumentFormat3>
    {
        public IEnumerator<DocumentFormat3> GetEnumerator() => new FormatEnumerator();

        /// <summary>
        /// The non-generic form forwards to the generic one, so both routes walk the same 0..92
        /// sequence.
        /// </summary>
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// Walks the codes 0 through 92 by incrementing an int and casting it to byte in Current, so it
    /// also produces codes that no named field holds, such as 5 and 8.
    /// </summary>
    private sealed class FormatEnumerator : IEnumerator<DocumentFormat3>
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        int position = -1;

        /// <summary>
        /// There is nothing to release, since the only state is the int position.
        /// </summary>
        public void Dispose()
        {
        }

        /// <summary>
        /// Sets the same starting state that MoveNext restores on its own after the last code.
        /// </summary>
        public void Reset() => position = -1;

        /// <summary>
        /// Builds a fresh struct from position on each read. Read it only after MoveNext has
        /// returned true, because at -1 the cast yields no valid code and GetName, GetFamily and
        /// GetSortKey would reach their throwing default branch.
        /// </summary>
        public DocumentFormat3 Current => new DocumentFormat3((byte)position);

        object IEnumerator.Current => Current;

        /// <summary>
        /// Each call reports whether Current now holds a valid code, moving one code per call
        /// through 0..92.
        /// </summary>
        public bool MoveNext()
        {
            // 92 is the highest code, Ost. Trace: the first call moves -1 to 0 (Unknown), the 93rd
            // moves 91 to 92, and the 94th sees 92 and stops. That gives 93 elements in all.
            if (position == 92)
            {
                // Resetting here lets the same enumerator run again without an explicit Reset
                // call.
                position = -1;
                return false;
            }
            position++;
            return true;
        }
    }

    /// <summary>
    /// The format code. Every switch below treats it as a value from 0 to 92 and throws for
    /// anything higher.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    readonly byte value;

    /// <summary>
    /// Private and unchecked, so instances come only from the static fields, the enumerator or
    /// default. Any byte is accepted as given.
    /// </summary>
    DocumentFormat3(byte value) => this.value = value;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Unknown = new DocumentFormat3(0);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Ooxml = new DocumentFormat3(1);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Odf = new DocumentFormat3(2);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 RasterImage = new DocumentFormat3(3);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Doc = new DocumentFormat3(4);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 DocLegacy = new DocumentFormat3(4);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 DocPreWord60 = new DocumentFormat3(6);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Docx = new DocumentFormat3(7);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 DocxAlias = new DocumentFormat3(7);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Docm = new DocumentFormat3(9);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Dotm = new DocumentFormat3(10);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 FlatOpc = new DocumentFormat3(11);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 FlatOpcMacroEnabled = new DocumentFormat3(12);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 FlatOpcTemplate = new DocumentFormat3(13);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 FlatOpcTemplateMacroEnabled = new DocumentFormat3(14);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Rtf = new DocumentFormat3(15);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 WordMl = new DocumentFormat3(16);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Odt = new DocumentFormat3(17);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Ott = new DocumentFormat3(18);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Excel95 = new DocumentFormat3(19);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Excel4 = new DocumentFormat3(20);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Excel3 = new DocumentFormat3(21);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Excel2 = new DocumentFormat3(22);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Xls = new DocumentFormat3(23);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Xlt = new DocumentFormat3(24);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Xlsx = new DocumentFormat3(25);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Xlsm = new DocumentFormat3(26);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Xltx = new DocumentFormat3(27);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Xltm = new DocumentFormat3(28);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Xlam = new DocumentFormat3(29);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Xlsb = new DocumentFormat3(30);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 SpreadsheetMl = new DocumentFormat3(31);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Ods = new DocumentFormat3(32);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Ots = new DocumentFormat3(33);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Fods = new DocumentFormat3(34);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Numbers = new DocumentFormat3(35);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Numbers35 = new DocumentFormat3(36);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Sxc = new DocumentFormat3(37);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Dif = new DocumentFormat3(38);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Csv = new DocumentFormat3(39);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Garvira = new DocumentFormat3(40);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Ppt95 = new DocumentFormat3(41);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Ppt = new DocumentFormat3(42);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Pps = new DocumentFormat3(43);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Pot = new DocumentFormat3(44);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Pptx = new DocumentFormat3(45);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Pptm = new DocumentFormat3(46);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Ppsx = new DocumentFormat3(47);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Ppsm = new DocumentFormat3(48);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Potx = new DocumentFormat3(49);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Potm = new DocumentFormat3(50);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Odp = new DocumentFormat3(51);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Fodp = new DocumentFormat3(52);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Otp = new DocumentFormat3(53);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Xml = new DocumentFormat3(54);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Html = new DocumentFormat3(55);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Mhtml = new DocumentFormat3(56);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Chm = new DocumentFormat3(57);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Json = new DocumentFormat3(58);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 SqlScript = new DocumentFormat3(59);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Mobi = new DocumentFormat3(60);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Azw3 = new DocumentFormat3(61);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Epub = new DocumentFormat3(62);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 PlainText = new DocumentFormat3(63);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Markdown = new DocumentFormat3(64);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Pdf = new DocumentFormat3(65);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Xps = new DocumentFormat3(66);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 GraphChart = new DocumentFormat3(67);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 MapiMessage = new DocumentFormat3(68);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 MsEquation = new DocumentFormat3(69);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Ole10Native = new DocumentFormat3(70);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Vsd = new DocumentFormat3(71);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Vsdx = new DocumentFormat3(72);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Svg = new DocumentFormat3(73);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Wmf = new DocumentFormat3(74);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Emf = new DocumentFormat3(75);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Tiff = new DocumentFormat3(76);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Bmp = new DocumentFormat3(77);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Jpeg = new DocumentFormat3(78);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Png = new DocumentFormat3(79);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Gif = new DocumentFormat3(80);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Odg = new DocumentFormat3(81);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Tnef = new DocumentFormat3(82);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Eml = new DocumentFormat3(83);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Msg = new DocumentFormat3(85);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Mht = new DocumentFormat3(86);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Ics = new DocumentFormat3(87);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Vcf = new DocumentFormat3(88);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Pst = new DocumentFormat3(89);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Mbox = new DocumentFormat3(90);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Oft = new DocumentFormat3(91);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Ost = new DocumentFormat3(92);
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    internal static readonly DocumentFormat3 Emlx = new DocumentFormat3(84);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly DocumentFormat3.FormatCollection AllFormats = new DocumentFormat3.FormatCollection();

    /// <summary>
    /// Maps each code to a fixed name string, including "Dot" for code 5 and "Dotx" for code 8,
    /// which no field holds. The conversion methods call it to build their error messages.
    /// </summary>
    public string GetName()
    {
        switch (value)
        {
        case 0:
            return "Unknown";
        case 1:
            return "Ooxml";
        case 2:
            return "Odf";
        case 3:
            return "RasterImage";
        case 4:
            return "Doc";
        case 5:
            return "Dot";
        case 6:
            return "DocPreWord60";
        case 7:
            return "Docx";
        case 8:
            return "Dotx";
        case 9:
            return "Docm";
        case 10:
            return "Dotm";
        case 11:
            return "FlatOpc";
        case 12:
            return "FlatOpcMacroEnabled";
        case 13:
            return "FlatOpcTemplate";
        case 14:
            return "FlatOpcTemplateMacroEnabled";
        case 15:
            return "Rtf";
        case 16:
            return "WordML";
        case 17:
            return "Odt";
        case 18:
            return "Ott";
        case 19:
            return "Excel95";
        case 20:
            return "Excel4";
        case 21:
            return "Excel3";
        case 22:
            return "Excel2";
        case 23:
            return "Xls";
        case 24:
            return "Xlt";
        case 25:
            return "Xlsx";
        case 26:
            return "Xlsm";
        case 27:
            return "Xltx";
        case 28:
            return "Xltm";
        case 29:
            return "Xlam";
        case 30:
            return "Xlsb";
        case 31:
            return "SpreadsheetML";
        case 32:
            return "Ods";
        case 33:
            return "Ots";
        case 34:
            return "Fods";
        case 35:
            return "Numbers";
        case 36:
            return "Numbers35";
        case 37:
            return "Sxc";
        case 38:
            return "Dif";
        case 39:
            return "Csv";
        case 40:
            return "Garvira";
        case 41:
            return "Ppt95";
        case 42:
            return "Ppt";
        case 43:
            return "Pps";
        case 44:
            return "Pot";
        case 45:
            return "Pptx";
        case 46:
            return "Pptm";
        case 47:
            return "Ppsx";
        case 48:
            return "Ppsm";
        case 49:
            return "Potx";
        case 50:
            return "Potm";
        case 51:
            return "Odp";
        case 52:
            return "Fodp";
        case 53:
            return "Otp";
        case 54:
            return "Xml";
        case 55:
            return "Html";
        case 56:
            return "Mhtml";
        case 57:
            return "Chm";
        case 58:
            return "Json";
        case 59:
            return "SqlScript";
        case 60:
            return "Mobi";
        case 61:
            return "Azw3";
        case 62:
            return "Epub";
        case 63:
            return "PlainText";
        case 64:
            return "Markdown";
        case 65:
            return "Pdf";
        case 66:
            return "Xps";
        case 67:
            return "GraphChart";
        case 68:
            return "MapiMessage";
        case 69:
            return "MsEquation";
        case 70:
            return "Ole10Native";
        case 71:
            return "Vsd";
        case 72:
            return "Vsdx";
        case 73:
            return "Svg";
        case 74:
            return "Wmf";
        case 75:
            return "Emf";
        case 76:
            return "Tiff";
        case 77:
            return "Bmp";
        case 78:
            return "Jpeg";
        case 79:
            return "Png";
        case 80:
            return "Gif";
        case 81:
            return "Odg";
        case 82:
            return "Tnef";
        case 83:
            return "Eml";
        case 84:
            return "Emlx";
        case 85:
            return "Msg";
        case 86:
            return "Mht";
        case 87:
            return "Ics";
        case 88:
            return "Vcf";
        case 89:
            return "Pst";
        case 90:
            return "Mbox";
        case 91:
            return "Oft";
        case 92:
            return "Ost";
        default:
            // Reached only for codes above 92, which the private constructor never receives from
            // the fields or the enumerator.
            throw new InvalidOperationException();
        }
    }

    /// <summary>
    /// Groups codes into SourceFileKind values. The groups are not contiguous ranges: 6 sits inside
    /// the Words range, 20 to 22, 36 and 38 sit inside the Cells range, and 63 sits apart from 54
    /// to 59, yet each is handled by its own case.
    /// </summary>
    public SourceFileKind GetFamily()
    {
        switch (value)
        {
        case 0:
            return SourceFileKind.NotSupported;
        case 1:
            return SourceFileKind.SomeoneAspose;
        case 2:
            return SourceFileKind.SomeoneAspose;
        case 3:
            return SourceFileKind.NotSupported;
        // Codes 4, 5 and 7 through 18 fall through to Words. Code 6 is deliberately absent from
        // this list and handled separately below.
        case 4:
        case 5:
        case 7:
        case 8:
        case 9:
        case 10:
        case 11:
        case 12:
        case 13:
        case 14:
        case 15:
        case 16:
        case 17:
        case 18:
            return SourceFileKind.Words;
        case 6:
            return SourceFileKind.NotSupported;
        // Code 19 and codes 23 to 35, 37, 39 and 40 are Cells. Codes 36 and 38 are left out and
        // return NotSupported below.
        case 19:
        case 23:
        case 24:
        case 25:
        case 26:
        case 27:
        case 28:
        case 29:
        case 30:
        case 31:
        case 32:
        case 33:
        case 34:
        case 35:
        case 37:
        case 39:
        case 40:
            return SourceFileKind.Cells;
        case 20:
        case 21:
        case 22:
        case 36:
        case 38:
            return SourceFileKind.NotSupported;
        case 41:
        case 42:
        case 43:
        case 44:
        case 45:
        case 46:
        case 47:
        case 48:
        case 49:
        case 50:
        case 51:
        case 52:
        case 53:
            return SourceFileKind.Slides;
        // Codes 54 to 59 are Text. Code 63 reaches the same value through a separate case further
        // down.
        case 54:
        case 55:
        case 56:
        case 57:
        case 58:
        case 59:
            return SourceFileKind.Text;
        case 60:
        case 61:
        case 62:
            return SourceFileKind.WordsEbook;
        case 63:
            return SourceFileKind.Text;
        case 64:
            return SourceFileKind.Markdown;
        case 65:
        case 66:
            return SourceFileKind.Pdf;
        // The diagram, object and image codes 67 to 81 all return NotSupported, even though
        // GetSortKey gives them two different keys.
        case 67:
        case 68:
        case 69:
        case 70:
        case 71:
        case 72:
        case 73:
        case 74:
        case 75:
        case 76:
        case 77:
        case 78:
        case 79:
        case 80:
        case 81:
            return SourceFileKind.NotSupported;
        // Codes 82 to 92 are Email, which is exactly the set that ToEmailFormat accepts.
        case 82:
        case 83:
        case 84:
        case 85:
        case 86:
        case 87:
        case 88:
        case 89:
        case 90:
        case 91:
        case 92:
            return SourceFileKind.Email;
        default:
            // Reached only for codes above 92.
            throw new InvalidOperationException();
        }
    }

    /// <summary>
    /// Gives the ordering key that CompareTo uses, where a lower key sorts earlier, from 10 for
    /// main formats to 100 for Unknown. Example: Docx (7) gets 10 and Xlsx (25) gets 11, so
    /// Docx.CompareTo(Xlsx) is negative.
    /// </summary>
    public byte GetSortKey()
    {
        switch (value)
        {
        case 0:
            return 100;
        case 1:
        case 2:
            return 70;
        case 3:
            return 85;
        // Codes 4 and 5 share key 10 with the codes in the next group.
        case 4:
        case 5:
            return 10;
        case 6:
            return 95;
        case 7:
        case 8:
        case 9:
        case 10:
        case 15:
            return 10;
        // Codes 11 to 14 and 16 to 18 have no return of their own. They fall through the labels
        // below and return 15, while code 15 returns 10 above.
        case 11:
        case 12:
        case 13:
        case 14:
        case 16:
        case 17:
        case 18:
        // Csv and Garvira share key 15 with the flat OPC and ODT codes, not the 11 used by most other
        // Cells formats. They therefore sort after Xlsx but level with FlatOpc.
        case 39:
        case 40:
            return 15;
        // Excel95 and Sxc get key 10, so they sort ahead of the rest of the Cells family at 11.
        case 19:
        case 37:
            return 10;
        // These codes, which GetFamily marks NotSupported, share key 95 with code 6. Only Unknown
        // at 100 sorts after them.
        case 20:
        case 21:
        case 22:
        case 36:
        case 38:
            return 95;
        case 23:
        case 24:
        case 25:
        case 26:
        case 27:
        case 28:
        case 29:
        case 30:
        case 31:
        case 32:
        case 33:
        case 34:
        case 35:
            return 11;
        // Every Slides code gets key 12, so presentations sort after spreadsheets at 11 and before
        // the ebooks at 14.
        case 41:
        case 42:
        case 43:
        case 44:
        case 45:
        case 46:
        case 47:
        case 48:
        case 49:
        case 50:
        case 51:
        case 52:
        case 53:
            return 12;
        // The Text family spreads across several keys: Html, Mhtml and Chm at 20, Json 30, Xml 40,
        // SqlScript 45 and PlainText 50.
        case 54:
            return 40;
        case 55:
        case 56:
        case 57:
            return 20;
        case 58:
            return 30;
        case 59:
            return 45;
        case 60:
        case 61:
            return 14;
        // Epub, Pdf and Xps get key 10, while Mobi and Azw3 get 14 above, so Epub sorts ahead of
        // the other ebooks.
        case 62:
        case 65:
        case 66:
            return 10;
        case 63:
            return 50;
        case 64:
            return 25;
        // These unsupported codes get 95, but the image codes in the next group get 80 and so sort
        // ahead of them.
        case 67:
        case 68:
        case 69:
        case 70:
        case 71:
        case 72:
        case 81:
            return 95;
        case 73:
        case 74:
        case 75:
        case 76:
        case 77:
        case 78:
        case 79:
        case 80:
            return 80;
        // Every email code gets key 20 except Mht, code 86, which gets 25.
        case 82:
        case 83:
        case 84:
        case 85:
        case 87:
        case 88:
        case 89:
        case 90:
        case 91:
        case 92:
            return 20;
        case 86:
            return 25;
        default:
            // Reached only for codes above 92.
            throw new InvalidOperationException();
        }
    }

    /// <summary>
    /// Compares only the byte code. Fields that hold the same code, such as Doc and DocLegacy, are
    /// equal.
    /// </summary>
    public bool Equals(DocumentFormat3 other) => value == other.value;

    /// <summary>
    /// A null or a boxed value of another type gives false. Only a boxed DocumentFormat3 is unboxed
    /// and compared by code.
    /// </summary>
    public override bool Equals(object obj)
    {
        if (obj is null)
            return false;
        if (obj is DocumentFormat3)
            return Equals((DocumentFormat3)obj);
        return false;
    }

    /// <summary>
    /// Hashes the byte code, so instances that are equal always produce equal hashes.
    /// </summary>
    public override int GetHashCode() => value.GetHashCode();

    /// <summary>
    /// Both operators go through Equals, so == tests code equality. The conversion methods below
    /// rely on this for every check.
    /// </summary>
    public static bool operator ==(DocumentFormat3 left, DocumentFormat3 right) => left.Equals(right);

    public static bool operator !=(DocumentFormat3 left, DocumentFormat3 right) => !left.Equals(right);

    /// <summary>
    /// Checks twelve codes in turn: 41 to 51 and 53. Any other code, Fodp included, throws
    /// NotSupportedException with the GetName text in its message.
    /// </summary>
    public PresentationFormats ToPresentationFormat()
    {
        if (this == Ppt95)
            return PresentationFormats.Ppt95;
        if (this == Ppt)
            return PresentationFormats.Ppt;
        if (this == Pps)
            return PresentationFormats.Pps;
        if (this == Pot)
            return PresentationFormats.Pot;
        if (this == Pptx)
            return PresentationFormats.Pptx;
        if (this == Ppsx)
            return PresentationFormats.Ppsx;
        if (this == Potx)
            return PresentationFormats.Potx;
        if (this == Pptm)
            return PresentationFormats.Pptm;
        if (this == Ppsm)
            return PresentationFormats.Ppsm;
        if (this == Potm)
            return PresentationFormats.Potm;
        if (this == Odp)
            return PresentationFormats.Odp;
        if (this == Otp)
            return PresentationFormats.Otp;
        throw new NotSupportedException(string.Format("Format '{0}' is not supported Presentation format", GetName()));
    }

    /// <summary>
    /// Accepts only Epub, Mobi and Azw3, the three WordsEbook codes. Any other code throws
    /// NotSupportedException.
    /// </summary>
    public EBookFormats ToEBookFormat()
    {
        if (this == Epub)
            return EBookFormats.Epub;
        if (this == Mobi)
            return EBookFormats.Mobi;
        if (this == Azw3)
            return EBookFormats.Azw3;
        throw new NotSupportedException(string.Format("Format '{0}' is not supported EBook format", GetName()));
    }

    /// <summary>
    /// Accepts each of the eleven Email-family codes 82 to 92. Mht maps to EmailFormats.Mhtml, and
    /// every other code throws NotSupportedException.
    /// </summary>
    public EmailFormats ToEmailFormat()
    {
        if (this == Tnef)
            return EmailFormats.Tnef;
        if (this == Eml)
            return EmailFormats.Eml;
        if (this == Emlx)
            return EmailFormats.Emlx;
        if (this == Msg)
            return EmailFormats.Msg;
        if (this == Mht)
            return EmailFormats.Mhtml;
        if (this == Ics)
            return EmailFormats.Ics;
        if (this == Vcf)
            return EmailFormats.Vcf;
        if (this == Pst)
            return EmailFormats.Pst;
        if (this == Mbox)
            return EmailFormats.Mbox;
        if (this == Oft)
            return EmailFormats.Oft;
        if (this == Ost)
            return EmailFormats.Ost;
        throw new NotSupportedException(string.Format("Format '{0}' is not supported Email format", GetName()));
    }

    /// <summary>
    /// Compares sort keys, not codes, so formats that are not equal can still compare as 0. For
    /// example, Docx and Pdf both have key 10. An unstable sort such as Array.Sort can then leave
    /// such formats in any order relative to each other.
    /// </summary>
    public int CompareTo(DocumentFormat3 other) => GetSortKey().CompareTo(other.GetSortKey());
}
