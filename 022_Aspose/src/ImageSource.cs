/*
 * Describes a font by its family and subfamily names, kept both as ChildItem values and as plain
 * text, together with a CellKind type and its FontDataSource entries. Every constructor overload
 * funnels into one of two full constructors, one taking strings and one taking ChildItem. Create
 * and CreateFromStream pick a loader by font type.
 */
using System.IO;

/// <summary>
/// Describes a font by its family names, its type and its data sources.
/// </summary>
internal class ImageSource
{
    internal CellKind FontType;

    internal FontDataSource[] Sources;

    internal ChildItem FamilyName;

    internal ChildItem SubFamilyName;

    /// <summary>
    /// The text form of the family name, either the string given or the ChildItem's preferred name.
    /// </summary>
    internal string familyText;

    internal string subFamilyText;

    /// <summary>
    /// Leaves every field at its default, so the getters return null until something sets them.
    /// </summary>
    internal ImageSource()
    {
    }

    public ImageSource(CellKind fontType, string name, ByteSourceBase source)
        : this(fontType, new FontDataSource(name, source))
    {
    }

    public ImageSource(CellKind fontType, ByteSourceBase source)
        : this(fontType, new FontDataSource(source))
    {
    }

    public ImageSource(string familyName, CellKind fontType, string name, ByteSourceBase source)
        : this(familyName, fontType, new FontDataSource(name, source))
    {
    }

    public ImageSource(CellKind fontType, FontDataSource source)
        : this(fontType, new FontDataSource[] { source })
    {
    }

    /// <summary>
    /// The family name is used for the subfamily too.
    /// </summary>
    public ImageSource(string familyName, CellKind fontType, FontDataSource source)
        : this(familyName, familyName, fontType, new FontDataSource[] { source })
    {
    }

    public ImageSource(string familyName, string subFamilyName, CellKind fontType, FontDataSource source)
        : this(familyName, subFamilyName, fontType, new FontDataSource[] { source })
    {
    }

    /// <summary>
    /// Both names become empty strings.
    /// </summary>
    public ImageSource(CellKind fontType, FontDataSource[] sources)
        : this(string.Empty, string.Empty, fontType, sources)
    {
    }

    public ImageSource(string familyName, string subFamilyName, CellKind fontType, FontDataSource[] sources)
    {
        this.FamilyName = new ChildItem(familyName);
        this.familyText = familyName;
        this.SubFamilyName = new ChildItem(subFamilyName);
        this.subFamilyText = subFamilyName;
        this.FontType = fontType;
        this.Sources = sources;
    }

    public ImageSource(ChildItem familyName, ChildItem subFamilyName, CellKind fontType, FontDataSource source)
        : this(familyName, subFamilyName, fontType, new FontDataSource[] { source })
    {
    }

    public ImageSource(ChildItem familyName, ChildItem subFamilyName, CellKind fontType, FontDataSource[] sources)
    {
        this.FamilyName = familyName;
        this.SubFamilyName = subFamilyName;
        // The preferred names are read once here; later changes to the ChildItem values do not
        // update these texts.
        this.familyText = familyName.GetPreferredName();
        this.subFamilyText = subFamilyName.GetPreferredName();
        this.FontType = fontType;
        this.Sources = sources;
    }

    /// <summary>
    /// Creates the font description from a file.
    /// </summary>
    /// <param name="path">The file path.</param>
    /// <param name="fontType">The font type.</param>
    /// <returns>The font description.</returns>
    public static ImageSource Create(string path, CellKind fontType)
    {
        // Type1 files are parsed by GenericImageDecoder and CFF files are wrapped as a FileInfo
        // source without parsing. TTF and any other type are parsed by TrueTypeFontLoader.
        switch (fontType)
        {
            case CellKind.Type1:
            {
                ByteSourceBase source = new FileStreamSource(path);
                GenericImageDecoder decoder = new GenericImageDecoder();
                return decoder.Resolve(source);
            }

            case CellKind.CFF:
                // The CFF description gets empty family and subfamily names through the array
                // constructor.
                return new ImageSource(fontType, new FontDataSource(new FileInfo(path)));

            case CellKind.TTF:
            default:
            {
                ByteSourceBase source = new FileStreamSource(path);
                TrueTypeFontLoader loader = new TrueTypeFontLoader();
                return loader.Resolve(source);
            }
        }
    }

    /// <summary>
    /// Creates the font description from a byte source.
    /// </summary>
    /// <param name="source">The byte source.</param>
    /// <param name="fontType">The font type.</param>
    /// <returns>The font description.</returns>
    public static ImageSource CreateFromStream(ByteSourceBase source, CellKind fontType)
    {
        switch (fontType)
        {
            case CellKind.Type1:
            {
                GenericImageDecoder decoder = new GenericImageDecoder();
                return decoder.Resolve(source);
            }

            case CellKind.CFF:
                // The stream is wrapped in an unnamed FontDataSource and the names stay empty.
                return new ImageSource(fontType, source);

            case CellKind.TTF:
            default:
            {
                TrueTypeFontLoader loader = new TrueTypeFontLoader();
                return loader.Resolve(source);
            }
        }
    }

    /// <summary>
    /// These getters are virtual and may be overridden.
    /// </summary>
    public virtual string GetFamilyText()
    {
        return this.familyText;
    }

    public virtual ChildItem GetFamilyName()
    {
        return this.FamilyName;
    }

    public virtual string GetSubFamilyText()
    {
        return this.subFamilyText;
    }

    public ChildItem GetSubFamilyName()
    {
        return this.SubFamilyName;
    }

    public CellKind GetFontType()
    {
        return this.FontType;
    }

    public FontDataSource[] GetSources()
    {
        return this.Sources;
    }
}
