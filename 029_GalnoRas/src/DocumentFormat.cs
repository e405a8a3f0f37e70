/*
 * Format value backed by a single byte, with ten shared instances reached through static accessor
 * methods. GetTitle, GetSummary and GetNotes map the byte to a display name and to two extension
 * spellings. FromExtension and FromKeyword turn text into a format by comparing it against those
 * spellings in a fixed order, and they fall back to Unknown2. Equality and hashing read only the
 * byte, and bit 7 marks the extended range that IsExtended tests. The three lookups cover all ten
 * bytes used by the instances and throw for any other byte.
 */
using System;
using System.IO;

internal struct DocumentFormat : System.IEquatable<DocumentFormat>, IHeaderInfo
{
    private DocumentFormat(byte value)
    {
        this.value = value;
    }

    /// <summary>
    /// Each accessor returns a shared static instance; two results compare equal because equality
    /// uses only the byte.
    /// </summary>
    public static DocumentFormat Unknown2()
    {
        return DocumentFormat.unknown2;
    }

    public static DocumentFormat Png2()
    {
        return DocumentFormat.png2;
    }

    public static DocumentFormat Jpeg2()
    {
        return DocumentFormat.jpeg2;
    }

    public static DocumentFormat Gif2()
    {
        return DocumentFormat.gif2;
    }

    public static DocumentFormat Bmp2()
    {
        return DocumentFormat.bmp2;
    }

    public static DocumentFormat Tiff2()
    {
        return DocumentFormat.tiff2;
    }

    public static DocumentFormat Pdf2()
    {
        return DocumentFormat.pdf2;
    }

    public static DocumentFormat Xps2()
    {
        return DocumentFormat.xps2;
    }

    public static DocumentFormat Djvu2()
    {
        return DocumentFormat.djvu2;
    }

    public static DocumentFormat Svg2()
    {
        return DocumentFormat.svg2;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetTitle()
    {
        // The plain range is bytes 0–6 and the extended range is 138–140; the cases are not in
        // numeric order, so check every case when a value is added.
        switch (value)
        {
            case 0:
                return "JPG";
            case 1:
                return "PNG";
            case 2:
                return "GIF";
            case 3:
                return "BMP";
            case 4:
                return "WEBP";
            case 6:
                return "HTML";
            case 138:
                return "AVIF";
            case 139:
                return "SVG";
            case 5:
                return "JSON";
            case 140:
                return "TIFF";
            default:
                throw new System.InvalidOperationException("unknown format");
        }
    }

    public bool IsExtended()
    {
        // Shifting the byte right by 7 leaves only its top bit, so this is true for 128–255: here
        // 138, 139 and 140 (Pdf2, Xps2, Djvu2) return true, and 0–6 return false.
        return value >> 7 == 1;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetSummary()
    {
        // Returns the extension with its leading dot; for example, Png2 (byte 1) yields ".png".
        switch (value)
        {
            case 0:
                return ".jpg";
            case 1:
                return ".png";
            case 2:
                return ".gif";
            case 3:
                return ".bmp";
            case 4:
                return ".webp";
            case 6:
                return ".html";
            case 138:
                return ".avif";
            case 139:
                return ".svg";
            case 5:
                return ".json";
            case 140:
                return ".tiff";
            default:
                throw new System.InvalidOperationException("unknown format");
        }
    }

    public override string ToString()
    {
        // Throws whenever GetTitle does, so formatting a byte outside the listed cases fails.
        return GetTitle();
    }

    [System.Runtime.CompilerServices.SpecialName]
    public string GetNotes()
    {
        // These are the spellings that FromKeyword compares against. They differ from GetSummary
        // only for bytes 1 and 140, which give ".jpeg" and ".tif".
        switch (value)
        {
            case 0:
                return ".jpg";
            case 1:
                return ".jpeg";
            case 2:
                return ".gif";
            case 3:
                return ".bmp";
            case 4:
                return ".webp";
            case 6:
                return ".html";
            case 138:
                return ".avif";
            case 139:
                return ".svg";
            case 5:
                return ".json";
            case 140:
                return ".tif";
            default:
                throw new System.InvalidOperationException("unknown format");
        }
    }

    public bool Equals(DocumentFormat other)
    {
        return value == other.value;
    }

    public override bool Equals(object other)
    {
        // A null argument, or one that is not a DocumentFormat, returns false rather than
        // throwing.
        if (other == null)
        {
            return false;
        }
        return other is DocumentFormat && Equals((DocumentFormat)other);
    }

    public static bool operator ==(DocumentFormat left, DocumentFormat right)
    {
        // The operators compare the byte directly and agree with Equals.
        return left.value == right.value;
    }

    public static bool operator !=(DocumentFormat left, DocumentFormat right)
    {
        return left.value != right.value;
    }

    public override int GetHashCode()
    {
        return value.GetHashCode();
    }

    public static DocumentFormat FromExtension(string fileName)
    {
        if (fileName == null)
        {
            throw new System.ArgumentNullException("fileName");
        }
        string text = Path.GetExtension(fileName);
        // When there is no extension, the whole file name is used as the candidate text.
        if (text == System.String.Empty)
        {
            text = fileName;
        }
        // Leading dots are trimmed first, then the text is lowercased and surrounding whitespace
        // removed; for "scan.PNG" the extension ".PNG" becomes "png".
        text = text.TrimStart(new char[]
        {
            '.'
        }).ToLowerInvariant().Trim();
        // Checks run in this order and the first match wins. Text that matches none gives Unknown2
        // rather than an exception, so a null name is the only case that throws here.
        if (text.Equals(DocumentFormat.Png2().GetSummary()) || text.Equals("jpeg"))
        {
            return DocumentFormat.Png2();
        }
        if (text.Equals(DocumentFormat.Jpeg2().GetSummary()))
        {
            return DocumentFormat.Jpeg2();
        }
        if (text.Equals(DocumentFormat.Gif2().GetSummary()))
        {
            return DocumentFormat.Gif2();
        }
        if (text.Equals(DocumentFormat.Bmp2().GetSummary()))
        {
            return DocumentFormat.Bmp2();
        }
        if (text.Equals(DocumentFormat.Tiff2().GetSummary()) || text.Equals(".html") || text.Equals(".xhtml"))
        {
            return DocumentFormat.Tiff2();
        }
        if (text.Equals(DocumentFormat.Pdf2().GetSummary()))
        {
            return DocumentFormat.Pdf2();
        }
        if (text.Equals(DocumentFormat.Xps2().GetSummary()) || text.Equals("tif"))
        {
            return DocumentFormat.Xps2();
        }
        if (text.Equals(DocumentFormat.Svg2().GetSummary()) || text.Equals("j5"))
        {
            return DocumentFormat.Svg2();
        }
        if (text.Equals(DocumentFormat.Djvu2().GetSummary()) || text.Equals("avifs"))
        {
            return DocumentFormat.Djvu2();
        }
        return DocumentFormat.Unknown2();
    }

    public static DocumentFormat FromKeyword(string keyword)
    {
        if (keyword == null)
        {
            throw new System.ArgumentNullException("fileName");
        }
        // Unlike FromExtension, the keyword keeps any leading dot and is matched whole against
        // GetNotes. As a result ".tif" reaches Djvu2 (byte 140), while "tif" gives Unknown2.
        keyword = keyword.Trim().ToLowerInvariant();
        if (keyword.Equals(DocumentFormat.Png2().GetNotes()))
        {
            return DocumentFormat.Png2();
        }
        if (keyword.Equals(DocumentFormat.Jpeg2().GetNotes()))
        {
            return DocumentFormat.Jpeg2();
        }
        if (keyword.Equals(DocumentFormat.Gif2().GetNotes()))
        {
            return DocumentFormat.Gif2();
        }
        if (keyword.Equals(DocumentFormat.Bmp2().GetNotes()))
        {
            return DocumentFormat.Bmp2();
        }
        if (keyword.Equals(DocumentFormat.Tiff2().GetNotes()))
        {
            return DocumentFormat.Tiff2();
        }
        if (keyword.Equals(DocumentFormat.Pdf2().GetNotes()))
        {
            return DocumentFormat.Pdf2();
        }
        if (keyword.Equals(DocumentFormat.Xps2().GetNotes()))
        {
            return DocumentFormat.Xps2();
        }
        if (keyword.Equals(DocumentFormat.Djvu2().GetNotes()))
        {
            return DocumentFormat.Djvu2();
        }
        if (keyword.Equals(DocumentFormat.Svg2().GetNotes()))
        {
            return DocumentFormat.Svg2();
        }
        return DocumentFormat.Unknown2();
    }

    /// <summary>
    /// The instance bytes are 0–6 in the plain range and 138–140 with bit 7 set; each lookup switch
    /// must keep a case for every one of them.
    /// </summary>
    private static readonly DocumentFormat unknown2 = new DocumentFormat(0);

    private static readonly DocumentFormat png2 = new DocumentFormat(1);

    private static readonly DocumentFormat jpeg2 = new DocumentFormat(2);

    private static readonly DocumentFormat gif2 = new DocumentFormat(3);

    private static readonly DocumentFormat bmp2 = new DocumentFormat(4);

    private static readonly DocumentFormat svg2 = new DocumentFormat(5);

    private static readonly DocumentFormat tiff2 = new DocumentFormat(6);

    private static readonly DocumentFormat pdf2 = new DocumentFormat(138);

    private static readonly DocumentFormat xps2 = new DocumentFormat(139);

    private static readonly DocumentFormat djvu2 = new DocumentFormat(140);

    /// <summary>
    /// This byte is the only state: equality, hashing and every lookup read it.
    /// </summary>
    private readonly byte value;
}
