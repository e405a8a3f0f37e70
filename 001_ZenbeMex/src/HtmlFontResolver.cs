/*
 * Turns a font name and bold/italic settings into one or two family-name strings. Public overloads
 * take either a document Font with a script kind or an explicit name with flags; each reduces them
 * to a System.Drawing.FontStyle and passes them to the private GetFontNames or MatchFont. When
 * name resolution is on, the factory's match replaces the requested name before the result is
 * built. When a FontInfoCollection is held, a generic family string is appended as a second entry.
 * The static constructor fills a shared name-to-family table and a compiled regex once, before any
 * instance method can run.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using ZenbeMex.Fonts;
using ZenbeMex.Saving;

internal sealed partial class HtmlFontResolver
{
    /// <summary>
    /// Shared by every instance and filled once by the static constructor. Keys are looked-up
    /// font-name strings, and each value is one of the five lookups GetGenericFamily uses for
    /// Roman, Swiss, Modern, Script and Decorative. No comparer is passed, so key matching uses the
    /// default string comparer and is case-sensitive.
    /// </summary>
    private static readonly Dictionary<string, string> genericFamilyByFont;

    /// <summary>
    /// Built once in the static constructor from a stored pattern. Regex instances can be used for
    /// matching from several threads, so one shared instance serves every resolver.
    /// </summary>
    private static readonly Regex fontNameRegex;

    /// <summary>
    /// Source of every FontMatch. The MatchFont overloads call it without a null check, so they
    /// need a resolver that holds a factory.
    /// </summary>
    private readonly IFontFactory fontFactory;

    /// <summary>
    /// When true, GetFontNames replaces the requested name with the factory's match before building
    /// its result.
    /// </summary>
    private readonly bool resolveFontNames;

    /// <summary>
    /// May stay null. A null collection makes GetFontNames return the name alone, and a non-null
    /// one adds a generic family string as a second entry.
    /// </summary>
    private readonly FontInfoCollection fontInfos;

    /// <summary>
    /// Takes its settings from a document and its save options. The two switches, fhuy and
    /// ResolveFontNames, are read independently.
    /// </summary>
    internal HtmlFontResolver(ZenbeMex.Document document, HtmlSaveOptions options)
    {
        // When fhuy returns false, fontInfos stays null, so no generic family is ever appended for
        // this resolver.
        if (options.fhuy())
        {
            this.fontInfos = document.FontInfos;
        }
        // The factory is taken from the document whatever the options say. A factory can therefore
        // be present while GetFontNames never calls it, because ResolveFontNames is false.
        this.fontFactory = document.fclc();
        this.resolveFontNames = options.ResolveFontNames;
    }

    /// <summary>
    /// Builds a resolver from explicit parts; either argument may be null.
    /// </summary>
    internal HtmlFontResolver(FontInfoCollection fontInfos, IFontFactory fontFactory)
    {
        this.fontInfos = fontInfos;
        this.fontFactory = fontFactory;
        // Resolution is tied to having a factory, so a null factory makes GetFontNames return
        // unmatched names without calling it. The MatchFont overloads still require a factory.
        this.resolveFontNames = fontFactory != null;
    }

    /// <summary>
    /// Runs once, before the type is first used, so the table and the regex exist before any
    /// constructor or method body runs.
    /// </summary>
    static HtmlFontResolver()
    {
        // Compiled makes the first construction slower in exchange for faster matching.
        // CultureInvariant keeps any case-insensitive matching independent of the current thread
        // culture.
        fontNameRegex = new Regex(StringTable2.Lookup(-2076193996), RegexOptions.Compiled | RegexOptions.CultureInvariant);
        // Each Add pairs a looked-up font name with the lookup for its generic family. Only the
        // same five family keys that GetGenericFamily switches on appear as values.
        genericFamilyByFont = new Dictionary<string, string>();
        // Dictionary.Add throws on a repeated key, so every name lookup in this list must yield a
        // distinct string. A duplicate would fail the static constructor, and every later use of
        // the type would then throw TypeInitializationException.
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193824), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076194295), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076194251), StringTable2.Lookup(-2076440661));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076194215), StringTable2.Lookup(-2076983670));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076194235), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076194194), StringTable2.Lookup(-2076983670));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076194161), StringTable2.Lookup(-2076983670));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076194133), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076194138), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076194091), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076194106), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076194072), StringTable2.Lookup(-2076440667));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193511), StringTable2.Lookup(-2076440667));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193535), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193475), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193496), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193441), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193457), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193409), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193431), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193436), StringTable2.Lookup(-2076983670));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193388), StringTable2.Lookup(-2076440667));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193349), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193361), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193326), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193339), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193299), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193772), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193742), StringTable2.Lookup(-2076983670));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193709), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193679), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193634), StringTable2.Lookup(-2076440667));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193663), StringTable2.Lookup(-2076983670));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193610), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193581), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193586), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193541), StringTable2.Lookup(-2076440667));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076937535), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193548), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076192997), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193003), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193019), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076192969), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076192934), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076192949), StringTable2.Lookup(-2076440667));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076192904), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076997673), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076192913), StringTable2.Lookup(-2076440661));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076192877), StringTable2.Lookup(-2076983670));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076192884), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076192847), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076192808), StringTable2.Lookup(-2076440661));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076192822), StringTable2.Lookup(-2076440667));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076192775), StringTable2.Lookup(-2076983670));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076192789), StringTable2.Lookup(-2076983670));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193255), StringTable2.Lookup(-2076440667));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193269), StringTable2.Lookup(-2076983670));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193222), StringTable2.Lookup(-2076983670));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193235), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193185), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193216), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193168), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193177), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193144), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193090), StringTable2.Lookup(-2076983670));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193105), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193058), StringTable2.Lookup(-2076983670));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193074), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193027), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076193055), StringTable2.Lookup(-2076440661));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196599), StringTable2.Lookup(-2076983670));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196546), StringTable2.Lookup(-2076440661));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196561), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196530), StringTable2.Lookup(-2076440667));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196483), StringTable2.Lookup(-2076440667));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196511), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196472), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196430), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196445), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196393), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196353), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196374), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196837), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196844), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196805), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196810), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196832), StringTable2.Lookup(-2076983622));
        // The order of these Add calls has no effect on lookups. A new pair can go anywhere in the
        // list, provided its key is unique.
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196784), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196742), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196746), StringTable2.Lookup(-2076983670));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196761), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196728), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196731), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196683), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196704), StringTable2.Lookup(-2076440667));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196664), StringTable2.Lookup(-2076983670));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196619), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196634), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196095), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196044), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196002), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196020), StringTable2.Lookup(-2076983670));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195984), StringTable2.Lookup(-2076983670));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195943), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195955), StringTable2.Lookup(-2076440661));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195916), StringTable2.Lookup(-2076983670));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195873), StringTable2.Lookup(-2076983670));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195846), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195872), StringTable2.Lookup(-2076983670));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196344), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196290), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196261), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196275), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196228), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196256), StringTable2.Lookup(-2076983670));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196205), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196166), StringTable2.Lookup(-2076440661));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196189), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196142), StringTable2.Lookup(-2076983670));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196158), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196110), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076196127), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195562), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195583), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195534), StringTable2.Lookup(-2076983670));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195546), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195500), StringTable2.Lookup(-2076440661));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195470), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195475), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195426), StringTable2.Lookup(-2076440667));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195441), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195400), StringTable2.Lookup(-2076983670));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195415), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076726582), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195366), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195381), StringTable2.Lookup(-2076440661));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195387), StringTable2.Lookup(-2076983670));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195338), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076984789), StringTable2.Lookup(-2076440661));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195810), StringTable2.Lookup(-2076440661));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195833), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195789), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195794), StringTable2.Lookup(-2076440661));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195760), StringTable2.Lookup(-2076440667));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195764), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076984794), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195728), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2077086873), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195742), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195683), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195699), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195663), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195667), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195625), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195642), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195600), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195047), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195057), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195009), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195025), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076194987), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076194952), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076194966), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076194913), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076194930), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076194890), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076194911), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076194861), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076194876), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076194835), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195298), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195314), StringTable2.Lookup(-2076440661));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195278), StringTable2.Lookup(-2076440667));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195289), StringTable2.Lookup(-2076983622));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195253), StringTable2.Lookup(-2076940161));
        genericFamilyByFont.Add(StringTable2.Lookup(-2076195222), StringTable2.Lookup(-2076940161));
        // A new pair should use one of the five family lookups above as its value, so that it
        // agrees with the strings GetGenericFamily produces.
        genericFamilyByFont.Add(StringTable2.Lookup(-2076913177), StringTable2.Lookup(-2076940161));
    }

    /// <summary>
    /// Gets the names for a document font in a given script. ffpu supplies the name for that
    /// script, and the style comes from the overload that honours the Bidi and ComplexScript flags.
    /// </summary>
    internal string[] GetFontNames(ZenbeMex.Font font, ScriptKind script)
    {
        string a = font.ffpu(script);
        System.Drawing.FontStyle y = GetFontStyle(font);
        return this.GetFontNames(a, y);
    }

    /// <summary>
    /// For callers that already hold a name and flags. For example, bold true and italic false give
    /// FontStyle.Bold before the shared path runs.
    /// </summary>
    internal string[] GetFontNames(string fontName, bool bold, bool italic)
    {
        return this.GetFontNames(fontName, GetFontStyle(bold, italic));
    }

    /// <summary>
    /// Returns the factory's match for a document font, using the same name and style rules as
    /// GetFontNames. It ignores resolveFontNames and always calls the factory.
    /// </summary>
    internal FontMatch MatchFont(ZenbeMex.Font font, ScriptKind script)
    {
        return this.MatchFont(font.ffpu(script), GetFontStyle(font));
    }

    /// <summary>
    /// Explicit-name form of the match. Both flags false request FontStyle.Regular.
    /// </summary>
    internal FontMatch MatchFont(string fontName, bool bold, bool italic)
    {
        return MatchFont(fontName, GetFontStyle(bold, italic));
    }

    /// <summary>
    /// Shared path behind both GetFontNames overloads. The result always has the chosen name first,
    /// with an optional generic family after it.
    /// </summary>
    private string[] GetFontNames(string fontName, System.Drawing.FontStyle style)
    {
        string text = fontName;
        // The style only matters when resolution is on, because it is passed along to select the
        // match.
        if (this.resolveFontNames)
        {
            // The string that adbr returns from the match replaces the requested name. The output
            // therefore names what the factory picked rather than what was asked for.
            text = this.MatchFont(text, style).adbr();
        }
        // For example, a name whose FontInfo has Family Swiss gives the name plus the Swiss lookup
        // string; with fontInfos null, the result is the name alone.
        if (this.fontInfos != null)
        {
            // This is the only place GetGenericFamily is reached, and fontInfos is known to be
            // non-null here. Its result is never null, so the second entry is always filled.
            string item = this.GetGenericFamily(text);
            return new string[2] { text, item };
        }
        return new string[1] { text };
    }

    /// <summary>
    /// Passes straight through to CreateFontFromFile on the held factory; the style is forwarded
    /// unchanged.
    /// </summary>
    private FontMatch MatchFont(string fontName, System.Drawing.FontStyle style)
    {
        return this.fontFactory.CreateFontFromFile(fontName, style);
    }

    /// <summary>
    /// Bidi and complex-script text carries its own bold and italic flags, so the plain Bold and
    /// Italic values are ignored when either condition holds.
    /// </summary>
    private static System.Drawing.FontStyle GetFontStyle(ZenbeMex.Font font)
    {
        bool flag = font.Bidi || font.ComplexScript;
        // For example, with Bidi true, Bold true and BoldBi false, the result is not bold.
        bool bold = (flag ? font.BoldBi : font.Bold);
        bool italic = (flag ? font.ItalicBi : font.Italic);
        return GetFontStyle(bold, italic);
    }

    /// <summary>
    /// Builds the flag combination; both flags true give Bold | Italic.
    /// </summary>
    private static System.Drawing.FontStyle GetFontStyle(bool bold, bool italic)
    {
        // Regular is the zero value of FontStyle, so OR-ing flags onto it keeps only the requested
        // bits.
        System.Drawing.FontStyle fontStyle = System.Drawing.FontStyle.Regular;
        if (bold)
        {
            fontStyle |= System.Drawing.FontStyle.Bold;
        }
        if (italic)
        {
            fontStyle |= System.Drawing.FontStyle.Italic;
        }
        return fontStyle;
    }

    /// <summary>
    /// Chooses a generic family string in three steps: the font table's family, then douz, then the
    /// Roman string as a final default. The result is therefore never null. It must only be called
    /// while fontInfos is non-null.
    /// </summary>
    private string GetGenericFamily(string fontName)
    {
        string empty = null;
        // The result is checked for null below, so a name missing from the table falls through to
        // douz instead of failing.
        FontInfo fontInfo = fontInfos[fontName];
        if (fontInfo != null)
        {
            // Only these five Family values give an answer here. Any other value leaves the result
            // null and hands the choice to douz.
            switch (fontInfo.Family)
            {
                case FontFamily.Roman:
                    empty = StringTable2.Lookup(-2076940161);
                    break;
                case FontFamily.Swiss:
                    empty = StringTable2.Lookup(-2076983622);
                    break;
                case FontFamily.Modern:
                    empty = StringTable2.Lookup(-2076983670);
                    break;
                case FontFamily.Script:
                    empty = StringTable2.Lookup(-2076440661);
                    break;
                case FontFamily.Decorative:
                    empty = StringTable2.Lookup(-2076440667);
                    break;
            }
        }
        if (empty == null)
        {
            // douz is consulted only when the font table gave no usable family.
            empty = this.douz(fontName);
        }
        if (empty == null)
        {
            // Last resort: the same string as the Roman case, so callers always get a second
            // entry.
            return StringTable2.Lookup(-2076940161);
        }
        return empty;
    }
}
