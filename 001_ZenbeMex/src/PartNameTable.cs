/// <summary>
/// Maps each BuiltInProperty value to a part name string, taken from either a primary or an
/// alternate set chosen when the instance is created. Both name arrays are static and filled once
/// in the static constructor by looking up every key through StringTable2; they are then indexed by
/// the enum's integer value. Instances hold only the mode flag. Each named accessor forwards its
/// BuiltInProperty member through GetPartName to LookupPartName.
/// </summary>
internal sealed class PartNameTable
{
    /// <summary>
    /// Chosen once per instance: true selects s_primaryNames and false selects s_alternateNames.
    /// </summary>
    private readonly bool _usePrimary;

    /// <summary>
    /// Holds 58 lookup keys, one per position. The key at position i gives the name for the
    /// BuiltInProperty whose integer value is i.
    /// </summary>
    private static readonly int[] PrimaryNameKeys =
    {
        -2076990596, -2076706247, -2076990545, -2076990946, -2076990788,
        -2076990746, -2076990114, -2076990063, -2076990007, -2076990462,
        -2076990344, -2076990276, -2076990232, -2076989661, -2076989594,
        -2076989473, -2076989943, -2076989883, -2076989782, -2076989726,
        -2077009573, -2077009516, -2077009460, -2077009914, -2077009798,
        -2077009738, -2077009684, -2077009064, -2077009016, -2077008902,
        -2077009360, -2077009292, -2077009240, -2077009184, -2077008550,
        -2077008484, -2077008428, -2077008776, -2077008720, -2077008038,
        -2077007980, -2077007936, -2077008333, -2077008278, -2077008167,
        -2077011701, -2077011643, -2077011543, -2077011940, -2077011887,
        -2077011819, -2077011717, -2076988043, -2076988102, -2077008666,
        -2077008891, -2076990897, -2077011149
    };

    /// <summary>
    /// Uses the same 58 positions as PrimaryNameKeys. Where both arrays hold the same key, as at
    /// position 1, both modes return the same name.
    /// </summary>
    private static readonly int[] AlternateNameKeys =
    {
        -2077011095, -2076706247, -2077010992, -2077011406, -2076990788,
        -2077011298, -2077011262, -2077010639, -2077010587, -2077010486,
        -2077010884, -2077010836, -2077010732, -2077010117, -2077010070,
        -2076989473, -2076989943, -2076989883, -2077009953, -2077010429,
        -2077010320, -2077010211, -2077013759, -2077013641, -2077013593,
        -2077014001, -2077013903, -2077013799, -2077013243, -2077013149,
        -2077013035, -2077013499, -2077013387, -2077013287, -2077012721,
        -2077012611, -2077012575, -2077008776, -2077008720, -2077012978,
        -2077007980, -2077012876, -2077008333, -2077008278, -2077008167,
        -2077012781, -2077012167, -2077012071, -2077012031, -2077012430,
        -2077011819, -2077012382, -2076988043, -2076988102, -2077008666,
        -2077008891, -2076990897, -2077011149
    };

    /// <summary>
    /// Sized by the count from ReflectionHelper.ecin, so any positions beyond the 58 keys stay
    /// null.
    /// </summary>
    private static readonly string[] s_primaryNames;
    private static readonly string[] s_alternateNames;

    internal PartNameTable(bool usePrimary)
    {
        _usePrimary = usePrimary;
    }

    /// <summary>
    /// Runs once before the type is first used, so both arrays are complete before any lookup.
    /// After that, each lookup is a plain array read.
    /// </summary>
    static PartNameTable()
    {
        int count = ReflectionHelper.ecin(typeof(BuiltInProperty), 58);
        s_primaryNames = new string[count];
        FillNames(s_primaryNames, PrimaryNameKeys);
        s_alternateNames = new string[count];
        FillNames(s_alternateNames, AlternateNameKeys);
    }

    /// <summary>
    /// Writes the looked-up string for keys[i] into names[i]. The names array must therefore have
    /// at least keys.Length entries, or the loop throws IndexOutOfRangeException.
    /// </summary>
    private static void FillNames(string[] names, int[] keys)
    {
        for (int i = 0; i < keys.Length; i++)
        {
            names[i] = StringTable2.Lookup(keys[i]);
        }
    }

    private string GetPartName(BuiltInProperty part)
    {
        return LookupPartName(part, _usePrimary);
    }

    /// <summary>
    /// Static, so callers can resolve a name without an instance. A part whose integer value lies
    /// outside the array bounds throws IndexOutOfRangeException. For example, value 2 in primary
    /// mode returns the string looked up from the third primary key.
    /// </summary>
    internal static string LookupPartName(BuiltInProperty part, bool usePrimary)
    {
        return (usePrimary ? s_primaryNames : s_alternateNames)[(int)part];
    }

    /// <summary>
    /// Each accessor from here down resolves one fixed BuiltInProperty member in this instance's
    /// mode. Adding a part therefore needs an enum member, a key in both arrays at its integer
    /// position, and an accessor here.
    /// </summary>
    internal string OfficeDocumentPartName()
    {
        return this.GetPartName(BuiltInProperty.OfficeDocument);
    }

    internal string CorePropertiesPartName()
    {
        return this.GetPartName(BuiltInProperty.CoreProperties);
    }

    internal string ExtendedPropertiesPartName()
    {
        return this.GetPartName(BuiltInProperty.ExtendedProperties);
    }

    internal string CustomPropertiesPartName()
    {
        return this.GetPartName(BuiltInProperty.CustomProperties);
    }

    internal string ThumbnailPartName()
    {
        return this.GetPartName(BuiltInProperty.Thumbnail);
    }

    internal string FontTablePartName()
    {
        return this.GetPartName(BuiltInProperty.FontTable);
    }

    internal string StylesPartName()
    {
        return this.GetPartName(BuiltInProperty.Styles);
    }

    internal string NumberingPartName()
    {
        return this.GetPartName(BuiltInProperty.Numbering);
    }

    internal string SettingsPartName()
    {
        return this.GetPartName(BuiltInProperty.Settings);
    }

    internal string WebSettingsPartName()
    {
        return this.GetPartName(BuiltInProperty.WebSettings);
    }

    internal string ThemePartName()
    {
        return this.GetPartName(BuiltInProperty.Theme);
    }

    internal string ThemeOverridePartName()
    {
        return this.GetPartName(BuiltInProperty.ThemeOverride);
    }

    internal string HeaderPartName()
    {
        return this.GetPartName(BuiltInProperty.Header);
    }

    internal string FooterPartName()
    {
        return this.GetPartName(BuiltInProperty.Footer);
    }

    internal string CommentsPartName()
    {
        return this.GetPartName(BuiltInProperty.Comments);
    }

    internal string CommentsExPartName()
    {
        return this.GetPartName(BuiltInProperty.CommentsEx);
    }

    internal string CommentsIdsPartName()
    {
        return this.GetPartName(BuiltInProperty.CommentsIds);
    }

    internal string CommentsExtensiblePartName()
    {
        return this.GetPartName(BuiltInProperty.CommentsExtensible);
    }

    internal string FootnotesPartName()
    {
        return this.GetPartName(BuiltInProperty.Footnotes);
    }

    internal string EndnotesPartName()
    {
        return this.GetPartName(BuiltInProperty.Endnotes);
    }

    internal string GlossaryDocumentPartName()
    {
        return this.GetPartName(BuiltInProperty.GlossaryDocument);
    }

    internal string CustomXmlPartName()
    {
        return this.GetPartName(BuiltInProperty.CustomXml);
    }

    internal string AlternativeFormatChunkPartName()
    {
        return this.GetPartName(BuiltInProperty.AlternativeFormatChunk);
    }

    internal string ChartPartName()
    {
        return this.GetPartName(BuiltInProperty.Chart);
    }

    internal string DiagramColorsPartName()
    {
        return this.GetPartName(BuiltInProperty.DiagramColors);
    }

    internal string DiagramDataPartName()
    {
        return this.GetPartName(BuiltInProperty.DiagramData);
    }

    internal string DiagramLayoutPartName()
    {
        return this.GetPartName(BuiltInProperty.DiagramLayout);
    }

    internal string DiagramStylePartName()
    {
        return this.GetPartName(BuiltInProperty.DiagramStyle);
    }

    internal string PrinterSettingsPartName()
    {
        return this.GetPartName(BuiltInProperty.PrinterSettings);
    }

    internal string SubDocumentPartName()
    {
        return this.GetPartName(BuiltInProperty.SubDocument);
    }

    internal string ImagePartName()
    {
        return this.GetPartName(BuiltInProperty.Image);
    }

    internal string VideoPartName()
    {
        return this.GetPartName(BuiltInProperty.Video);
    }

    internal string OleObjectPartName()
    {
        return this.GetPartName(BuiltInProperty.OleObject);
    }

    internal string ControlPartName()
    {
        return this.GetPartName(BuiltInProperty.Control);
    }

    internal string PackagePartName()
    {
        return this.GetPartName(BuiltInProperty.Package);
    }

    internal string HyperlinkPartName()
    {
        return this.GetPartName(BuiltInProperty.Hyperlink);
    }

    internal string AttachedTemplatePartName()
    {
        return this.GetPartName(BuiltInProperty.AttachedTemplate);
    }

    internal string VbaPartName()
    {
        return this.GetPartName(BuiltInProperty.Vba);
    }

    internal string CustomizationsPartName()
    {
        return this.GetPartName(BuiltInProperty.Customizations);
    }

    internal string PeoplePartName()
    {
        return this.GetPartName(BuiltInProperty.People);
    }

    internal string ChartDrawingPartName()
    {
        return this.GetPartName(BuiltInProperty.ChartDrawing);
    }

    internal string DiagramDrawingPartName()
    {
        return this.GetPartName(BuiltInProperty.DiagramDrawing);
    }

    internal string CustomXmlPropertiesPartName()
    {
        return this.GetPartName(BuiltInProperty.CustomXmlProperties);
    }

    internal string VbaDataPartName()
    {
        return this.GetPartName(BuiltInProperty.VbaData);
    }

    internal string VbaProjectSignaturePartName()
    {
        return this.GetPartName(BuiltInProperty.VbaProjectSignature);
    }

    internal string AttachedToolbarsPartName()
    {
        return this.GetPartName(BuiltInProperty.AttachedToolbars);
    }

    internal string MailMergeDataSourcePartName()
    {
        return this.GetPartName(BuiltInProperty.MailMergeDataSource);
    }

    internal string MailMergeHeaderSourcePartName()
    {
        return this.GetPartName(BuiltInProperty.MailMergeHeaderSource);
    }

    internal string MailMergeRecipientDataPartName()
    {
        return this.GetPartName(BuiltInProperty.MailMergeRecipientData);
    }

    internal string FontPartName()
    {
        return this.GetPartName(BuiltInProperty.Font);
    }

    internal string FramesetPartName()
    {
        return this.GetPartName(BuiltInProperty.Frameset);
    }

    internal string ControlBinaryPartName()
    {
        return this.GetPartName(BuiltInProperty.ControlBinary);
    }

    internal string SaveThroughXsltPartName()
    {
        return this.GetPartName(BuiltInProperty.SaveThroughXslt);
    }

    internal string WebExtensionTaskPanesPartName()
    {
        return this.GetPartName(BuiltInProperty.WebExtensionTaskPanes);
    }

    internal string WebExtensionPartName()
    {
        return this.GetPartName(BuiltInProperty.WebExtension);
    }
}
