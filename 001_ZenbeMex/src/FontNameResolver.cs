/*
 * Turns a font name plus bold and italic flags into the list of names written for a run. The name
 * can first be replaced by the title of the font resolver's fallback. When generic families are
 * enabled, a generic family string follows it. That family comes first from the document's
 * FontInfo for the name, then from LookupGenericFamily, and finally defaults to the string used
 * for the Roman case. FamilyByFontName is a static table built once per process in the static
 * constructor. The Font-based overloads work out the style from the bidi and complex-script flags
 * and then reach the same private core as the string overloads.
 */
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using ZenbeMex;
using ZenbeMex.Fonts;
using ZenbeMex.Saving;

internal sealed partial class FontNameResolver
{
    /// <summary>
    /// Filled once by the static constructor. Each value in it is one of the five StringTable
    /// strings that GetGenericFamily assigns to the Roman, Swiss, Modern, Script and Decorative
    /// cases.
    /// </summary>
    private static readonly Dictionary<string, string> FamilyByFontName;
    /// <summary>
    /// GetSubstitution calls this without a null check, so the two GetSubstitution overloads that
    /// take a Font or a name need a non-null resolver. GetFontNames only reaches it when
    /// resolveFontNames is true.
    /// </summary>
    private readonly IFontResolver fontResolver;
    /// <summary>
    /// When true, GetFontNames replaces the requested name with the title of the resolver's
    /// fallback before the name is used for anything else.
    /// </summary>
    private readonly bool resolveFontNames;
    /// <summary>
    /// Null turns generic families off, and GetFontNames then returns a one-element array. When
    /// set, GetGenericFamily indexes it with the name, which may already be substituted.
    /// </summary>
    private readonly FontInfoCollection fontInfos;

    /// <summary>
    /// Runs once, before the type is first used. Dictionary.Add throws on a repeated key, so a
    /// duplicate key here would make type initialization fail, and every later use of
    /// FontNameResolver would throw TypeInitializationException.
    /// </summary>
    static FontNameResolver()
    {
        // Uses the default string comparer, so a key matches only on exact, case-sensitive ordinal
        // equality.
        FamilyByFontName = new Dictionary<string, string>();
        // Each pair maps a font name to one of five family strings. Many keys share the same
        // value, which is allowed; only the keys must be distinct.
        FamilyByFontName.Add(StringTable.GetString(1247732392), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247732369), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247732349), StringTable.GetString(1247615239));
        FamilyByFontName.Add(StringTable.GetString(1247732321), StringTable.GetString(1246925117));
        FamilyByFontName.Add(StringTable.GetString(1247732301), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247732278), StringTable.GetString(1246925117));
        FamilyByFontName.Add(StringTable.GetString(1247732247), StringTable.GetString(1246925117));
        FamilyByFontName.Add(StringTable.GetString(1247732211), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247732206), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247732189), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247732174), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247732144), StringTable.GetString(1247615217));
        FamilyByFontName.Add(StringTable.GetString(1247732129), StringTable.GetString(1247615217));
        FamilyByFontName.Add(StringTable.GetString(1247732105), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247732101), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247732080), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247732071), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247732055), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247732039), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247732017), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247732012), StringTable.GetString(1246925117));
        FamilyByFontName.Add(StringTable.GetString(1247731996), StringTable.GetString(1247615217));
        FamilyByFontName.Add(StringTable.GetString(1247731971), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247731959), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247731930), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247731917), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247731893), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247731868), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247731834), StringTable.GetString(1246925117));
        FamilyByFontName.Add(StringTable.GetString(1247731803), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247731769), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247731750), StringTable.GetString(1247615217));
        FamilyByFontName.Add(StringTable.GetString(1247731721), StringTable.GetString(1246925117));
        FamilyByFontName.Add(StringTable.GetString(1247733758), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247733723), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247733718), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247733699), StringTable.GetString(1247615217));
        FamilyByFontName.Add(StringTable.GetString(1247106355), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247733692), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247733667), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247733661), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247733645), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247733631), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247733602), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247733587), StringTable.GetString(1247615217));
        FamilyByFontName.Add(StringTable.GetString(1247733568), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1246927354), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247733559), StringTable.GetString(1247615239));
        FamilyByFontName.Add(StringTable.GetString(1247733531), StringTable.GetString(1246925117));
        FamilyByFontName.Add(StringTable.GetString(1247733524), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247733497), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247733472), StringTable.GetString(1247615239));
        FamilyByFontName.Add(StringTable.GetString(1247733458), StringTable.GetString(1247615217));
        FamilyByFontName.Add(StringTable.GetString(1247733441), StringTable.GetString(1246925117));
        FamilyByFontName.Add(StringTable.GetString(1247733427), StringTable.GetString(1246925117));
        FamilyByFontName.Add(StringTable.GetString(1247733409), StringTable.GetString(1247615217));
        FamilyByFontName.Add(StringTable.GetString(1247733395), StringTable.GetString(1246925117));
        FamilyByFontName.Add(StringTable.GetString(1247733378), StringTable.GetString(1246925117));
        FamilyByFontName.Add(StringTable.GetString(1247733365), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247733351), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247733320), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247733304), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247733295), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247733264), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247733254), StringTable.GetString(1246925117));
        FamilyByFontName.Add(StringTable.GetString(1247733239), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247733222), StringTable.GetString(1246925117));
        FamilyByFontName.Add(StringTable.GetString(1247733206), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247733189), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247733161), StringTable.GetString(1247615239));
        FamilyByFontName.Add(StringTable.GetString(1247733137), StringTable.GetString(1246925117));
        FamilyByFontName.Add(StringTable.GetString(1247733126), StringTable.GetString(1247615239));
        FamilyByFontName.Add(StringTable.GetString(1247733111), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247733078), StringTable.GetString(1247615217));
        FamilyByFontName.Add(StringTable.GetString(1247733061), StringTable.GetString(1247615217));
        FamilyByFontName.Add(StringTable.GetString(1247733033), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247733008), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247732986), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247732971), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247732959), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247732935), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247732914), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247732899), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247732892), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247732867), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247732862), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247732840), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247732824), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247732802), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247732798), StringTable.GetString(1246925117));
        FamilyByFontName.Add(StringTable.GetString(1247732783), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247732752), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247732749), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247730685), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247730664), StringTable.GetString(1247615217));
        FamilyByFontName.Add(StringTable.GetString(1247730640), StringTable.GetString(1246925117));
        FamilyByFontName.Add(StringTable.GetString(1247730621), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247730606), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247730569), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247730556), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247730534), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247730516), StringTable.GetString(1246925117));
        FamilyByFontName.Add(StringTable.GetString(1247730488), StringTable.GetString(1246925117));
        FamilyByFontName.Add(StringTable.GetString(1247730465), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247730453), StringTable.GetString(1247615239));
        FamilyByFontName.Add(StringTable.GetString(1247730428), StringTable.GetString(1246925117));
        FamilyByFontName.Add(StringTable.GetString(1247730407), StringTable.GetString(1246925117));
        FamilyByFontName.Add(StringTable.GetString(1247730370), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247730344), StringTable.GetString(1246925117));
        FamilyByFontName.Add(StringTable.GetString(1247730320), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247730310), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247730275), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247730261), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247730244), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247730216), StringTable.GetString(1246925117));
        FamilyByFontName.Add(StringTable.GetString(1247730203), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247730178), StringTable.GetString(1247615239));
        FamilyByFontName.Add(StringTable.GetString(1247730155), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247730138), StringTable.GetString(1246925117));
        FamilyByFontName.Add(StringTable.GetString(1247730122), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247730106), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247730089), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247730078), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247730057), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247730042), StringTable.GetString(1246925117));
        FamilyByFontName.Add(StringTable.GetString(1247730030), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247730012), StringTable.GetString(1247615239));
        FamilyByFontName.Add(StringTable.GetString(1247729978), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247729973), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247729958), StringTable.GetString(1247615217));
        FamilyByFontName.Add(StringTable.GetString(1247729943), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247729920), StringTable.GetString(1246925117));
        FamilyByFontName.Add(StringTable.GetString(1247729905), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247186279), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247729890), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247729875), StringTable.GetString(1247615239));
        FamilyByFontName.Add(StringTable.GetString(1247729869), StringTable.GetString(1246925117));
        FamilyByFontName.Add(StringTable.GetString(1247729854), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1246928286), StringTable.GetString(1247615239));
        FamilyByFontName.Add(StringTable.GetString(1247729830), StringTable.GetString(1247615239));
        FamilyByFontName.Add(StringTable.GetString(1247729807), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247729787), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247729782), StringTable.GetString(1247615239));
        FamilyByFontName.Add(StringTable.GetString(1247729752), StringTable.GetString(1247615217));
        FamilyByFontName.Add(StringTable.GetString(1247729748), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1246928265), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247729720), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1246957007), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247729706), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247729701), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247729685), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247731705), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247731701), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247731679), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247731662), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247731640), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247731617), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247731607), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247731591), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247731575), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247731549), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247731520), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247731506), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247731495), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247731478), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247731454), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247731433), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247731419), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247731404), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247731381), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247731366), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247731350), StringTable.GetString(1247615239));
        FamilyByFontName.Add(StringTable.GetString(1247731322), StringTable.GetString(1247615217));
        FamilyByFontName.Add(StringTable.GetString(1247731311), StringTable.GetString(1246925101));
        FamilyByFontName.Add(StringTable.GetString(1247731283), StringTable.GetString(1247103120));
        FamilyByFontName.Add(StringTable.GetString(1247731250), StringTable.GetString(1247103120));
        // Dictionary lookups do not depend on insertion order, so a new pair can be added anywhere
        // in this list as long as its key is new.
        FamilyByFontName.Add(StringTable.GetString(1247146586), StringTable.GetString(1247103120));
    }

    /// <summary>
    /// Generic families depend on ExportGenericFontFamily and name substitution depends on
    /// ResolveFontNames. The two are set independently, so either, both or neither may apply.
    /// </summary>
    internal FontNameResolver(Document document, HtmlSaveOptions options)
    {
        // When the option is off, fontInfos stays null and GetFontNames appends no generic family.
        if (options.ExportGenericFontFamily())
        {
            this.fontInfos = document.FontInfos;
        }

        // The resolver is stored even when ResolveFontNames is off, so the GetSubstitution
        // overloads do not depend on that option.
        this.fontResolver = document.GetFontResolver();
        this.resolveFontNames = options.ResolveFontNames;
    }

    /// <summary>
    /// Substitution is switched on only when a resolver is supplied, so GetFontNames never
    /// dereferences a null resolver through this constructor. Passing null infos turns generic
    /// families off.
    /// </summary>
    internal FontNameResolver(FontInfoCollection infos, IFontResolver resolver)
    {
        this.fontInfos = infos;
        this.fontResolver = resolver;
        // Example: new FontNameResolver(infos, null) gives resolveFontNames false, and the
        // requested name is returned unchanged.
        this.resolveFontNames = resolver != null;
    }

    /// <summary>
    /// Reads the font's name for the given script and works out the style from its flags, in that
    /// order, then defers to the private core.
    /// </summary>
    internal string[] GetFontNames(Font font, ScriptClass script)
    {
        string x = font.GetFontName(script);
        System.Drawing.FontStyle y = GetFontStyle(font);
        return this.GetFontNames(x, y);
    }

    /// <summary>
    /// For callers that already have the name and both flags. For example, bold true and italic
    /// false becomes FontStyle.Bold before the core runs.
    /// </summary>
    internal string[] GetFontNames(string name, bool bold, bool italic)
    {
        return this.GetFontNames(name, GetFontStyle(bold, italic));
    }

    /// <summary>
    /// Returns the fallback run properties themselves rather than a name list, using the same
    /// script-specific name and style that GetFontNames would use.
    /// </summary>
    internal TextRunProperties GetSubstitution(Font font, ScriptClass script)
    {
        return this.GetSubstitution(font.GetFontName(script), GetFontStyle(font));
    }

    /// <summary>
    /// String overload of the above. It still needs a non-null fontResolver whatever
    /// resolveFontNames is.
    /// </summary>
    internal TextRunProperties GetSubstitution(string name, bool bold, bool italic)
    {
        return this.GetSubstitution(name, GetFontStyle(bold, italic));
    }

    /// <summary>
    /// Core of both public GetFontNames overloads. Example: requested name A, substitution on,
    /// fallback title B, fontInfos set and B recorded as Swiss gives { B, Swiss string }. With
    /// fontInfos null it gives { B }. With substitution off, the first element is A itself.
    /// </summary>
    private string[] GetFontNames(string name, System.Drawing.FontStyle style)
    {
        string faming = name;
        if (this.resolveFontNames)
        {
            // The substituted title replaces the name for the first element and also for the
            // generic-family lookup, so the family is found under the substituted name, not the
            // requested one.
            faming = this.GetSubstitution(faming, style).GetTitle();
        }

        // The array has two elements exactly when fontInfos is set. Index 0 is always the
        // (possibly substituted) name.
        if (this.fontInfos != null)
        {
            // GetGenericFamily supplies a default of its own, so index 1 is filled even for a name
            // with no FontInfo and no table entry.
            string family = this.GetGenericFamily(faming);
            return new string[] { faming, family };
        }
        else
        {
            // Without font infos only the name is returned, so callers must not assume a second
            // element.
            return new string[] { faming };
        }
    }

    /// <summary>
    /// Passes the name and style to the resolver unchanged. Nothing is cached here, so each call
    /// resolves again.
    /// </summary>
    private TextRunProperties GetSubstitution(string name, System.Drawing.FontStyle style)
    {
        return this.fontResolver.ResolveFallback(name, style);
    }

    private static System.Drawing.FontStyle GetFontStyle(Font font)
    {
        // Text marked bidi or complex-script takes its bold and italic from the Bi properties
        // instead of the plain ones.
        bool bidiOrComplex = font.Bidi || font.ComplexScript;
        bool bold = bidiOrComplex ? font.BoldBi : font.Bold;
        // Example: Bidi true, Bold true and BoldBi false gives a non-bold style. With Bidi and
        // ComplexScript both false, Bold and Italic are used and BoldBi and ItalicBi are ignored.
        bool @italic = bidiOrComplex ? font.ItalicBi : font.Italic;

        return GetFontStyle(bold, @italic);
    }

    /// <summary>
    /// Combines the two flags into a FontStyle value.
    /// </summary>
    private static System.Drawing.FontStyle GetFontStyle(bool bold, bool italic)
    {
        // Starts from Regular, the empty flag value, so false for both flags returns Regular
        // unchanged.
        System.Drawing.FontStyle x = System.Drawing.FontStyle.Regular;

        if (bold)
        {
            x |= System.Drawing.FontStyle.Bold;
        }

        if (italic)
        {
            // The flags are ORed together, so bold and italic both true gives Bold | Italic.
            x |= System.Drawing.FontStyle.Italic;
        }

        return x;
    }

    /// <summary>
    /// Precedence is the FontInfo family for this exact name, then LookupGenericFamily, then the
    /// Roman string as a final default. A null from the first two steps is never returned.
    /// </summary>
    private string GetGenericFamily(string name)
    {
        string x = null;

        // A null result, such as for a name without an entry, is handled by the check below and
        // leads on to the lookup.
        FontInfo fontInfo = this.fontInfos[name];
        if (fontInfo != null)
        {
            // Only these five families give a string here. Any other Family value falls through
            // with x still null and moves on to LookupGenericFamily.
            switch (fontInfo.Family)
            {
                case FontFamily.Roman:
                    x = StringTable.GetString(1247103120);
                    break;
                case FontFamily.Swiss:
                    x = StringTable.GetString(1246925101);
                    break;
                case FontFamily.Modern:
                    x = StringTable.GetString(1246925117);
                    break;
                case FontFamily.Script:
                    x = StringTable.GetString(1247615239);
                    break;
                case FontFamily.Decorative:
                    x = StringTable.GetString(1247615217);
                    break;
            }
        }

        // Reached when there is no FontInfo for the name, or when its family is not one of the
        // five cases above.
        if (x == null)
        {
            x = this.LookupGenericFamily(name);
        }

        // Neither source gave a family, so the Roman case's string is used. This keeps the second
        // element of GetFontNames filled.
        if (x == null)
        {
            return StringTable.GetString(1247103120);
        }

        return x;
    }

    /// <summary>
    /// Compiled and culture-invariant. As a static field initializer it runs before the static
    /// constructor body, so it exists before FamilyByFontName is filled.
    /// </summary>
    private static readonly Regex FontNamePattern = new Regex(StringTable.GetString(1247732604),
        RegexOptions.Compiled | RegexOptions.CultureInvariant);
}
