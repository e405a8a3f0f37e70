/*
 * Small value type that names a source file kind by a single byte: undefined (0), CSS (1) or XML
 * (2). The constructor is private, so values come from the three static accessors, and
 * default(SourceFileType) equals the undefined value. Name, FileExtension and MimeCode map the
 * byte to strings. Equality, both operators and the hash code all compare only that byte.
 * FromFileName derives a kind from a file name's extension, or from the whole name when there is
 * no extension.
 */
using System;
using System.Diagnostics;

internal struct SourceFileType : IEquatable<SourceFileType>, IFormatDescriptor
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly byte type;

    private SourceFileType(byte type)
    {
        this.type = type;
    }

    /// <summary>
    /// Shared instances returned by the accessors. Since equality is by byte, a copy compares equal
    /// to its instance.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly SourceFileType undefined = new SourceFileType(0);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly SourceFileType css = new SourceFileType(1);

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private static readonly SourceFileType xml = new SourceFileType(2);

    public static SourceFileType GetUndefined()
    {
        return undefined;
    }

    public static SourceFileType GetCss()
    {
        return css;
    }

    public static SourceFileType GetXml()
    {
        return xml;
    }

    /// <summary>
    /// Gets the name of the file type.
    /// </summary>
    public string Name
    {
        get
        {
            // The default branch only breaks, so a byte outside 0 to 2 reaches the throw below the
            // switch.
            switch (this.type)
            {
                default:
                    break;

                case 0:
                    return "Undefined";

                case 1:
                    return "CSS";

                case 2:
                    return "XML";
            }

            throw new InvalidOperationException();
        }
    }

    /// <summary>
    /// Gets the file extension.
    /// </summary>
    public string FileExtension
    {
        get
        {
            // Extensions are lowercase and have no dot, which is the form FromFileName compares
            // against.
            switch (this.type)
            {
                default:
                    break;

                case 0:
                    return "undefined";

                case 1:
                    return "css";

                case 2:
                    return "xml";
            }

            throw new InvalidOperationException();
        }
    }

    /// <summary>
    /// Gets the code of the mime.
    /// </summary>
    public string MimeCode
    {
        get
        {
            switch (this.type)
            {
                default:
                    break;

                case 0:
                    return "undefined";

                case 1:
                    return "text/css";

                case 2:
                    return "text/xml";
            }

            throw new InvalidOperationException();
        }
    }

    public bool Equals(SourceFileType other)
    {
        return this.type == other.type;
    }

    public override bool Equals(object obj)
    {
        // A boxed SourceFileType compares by its byte, while null or any other type returns false.
        if (obj != null && obj is SourceFileType)
        {
            return this.Equals((SourceFileType)obj);
        }

        return false;
    }

    public static bool operator ==(SourceFileType current, SourceFileType other)
    {
        return current.type == other.type;
    }

    public static bool operator !=(SourceFileType current, SourceFileType other)
    {
        return !(current.type == other.type);
    }

    public override int GetHashCode()
    {
        return type.GetHashCode();
    }

    /// <summary>
    /// Gets the file type by the specified filename.
    /// </summary>
    public static SourceFileType FromFileName(string fileName)
    {
        if (fileName == null)
        {
            throw new ArgumentNullException("filename");
        }

        string ex = System.IO.Path.GetExtension(fileName);

        // With no extension the whole name is matched. A bare "XML" therefore has its dots
        // trimmed, is lowercased to "xml" and maps to xml.
        if (ex == string.Empty)
        {
            ex = fileName;
        }

        // For example, "Site.CSS" gives ".CSS", then "CSS", then "css", which matches the css
        // value.
        ex = ex.TrimStart(new char[] { '.' }).ToLowerInvariant().Trim();

        if (ex.Equals(GetCss().FileExtension))
        {
            return css;
        }

        if (ex.Equals(GetXml().FileExtension))
        {
            return xml;
        }

        // Any other extension falls through to undefined: "page.html" gives "html", which matches
        // neither value.
        return GetUndefined();
    }
}
