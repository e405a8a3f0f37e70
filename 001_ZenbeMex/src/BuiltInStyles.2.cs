/*
 * Defines the fixed style keys as static fields. Most alias existing keys from Algorithms or
 * DateTypes; the rest are child keys that Branch builds from a parent key and a looked-up name.
 */
using ZenbeMex.Fields;
internal abstract class BuiltInStyles
{
    public static readonly ResourceKey2 TitleStyle = Algorithms.aggj;
    public static readonly ResourceKey2 SubtitleStyle = Algorithms.aggk;
    public static readonly ResourceKey2 HeadingStyle = Algorithms.aggl;
    public static readonly ResourceKey2 QuoteStyle = Algorithms.aggm;
    public static readonly ResourceKey2 EmphasisStyle = Algorithms.aggn;
    public static readonly ResourceKey2 CaptionStyle = Algorithms.aggo;
    public static readonly ResourceKey2 TableStyle = Algorithms.agie;
    public static readonly ResourceKey2 TableHeaderStyle = Algorithms.agig;
    public static readonly ResourceKey2 NoteStyle = Algorithms.agih;
    public static readonly ResourceKey2 WarningStyle = Algorithms.agii;
    public static readonly ResourceKey2 LinkStyle = Algorithms.aghq;
    /// <summary>
    /// ContentStyle must stay above ContentTitleStyle and ContentNoteStyle. Static initializers run
    /// in textual order, so if it were moved below them, it would still be null when they call
    /// Branch on it.
    /// </summary>
    public static readonly ResourceKey2 ContentStyle = DateTypes.aibm.Branch(StringTable2.Lookup(-2076780012));
    public static readonly ResourceKey2 ContentTitleStyle = ContentStyle.Branch(StringTable2.Lookup(-2076934533));
    public static readonly ResourceKey2 ContentNoteStyle = ContentStyle.Branch(StringTable2.Lookup(-2076955955));
    public static readonly ResourceKey2 FigureStyle = DateTypes.aibo;
    public static readonly ResourceKey2 TableCaptionStyle = DateTypes.aibp;
    public static readonly ResourceKey2 ChartStyle = DateTypes.aibq;
    public static readonly ResourceKey2 ItemStyle = DateTypes.aibr;
    public static readonly ResourceKey2 FootnoteStyle = DateTypes.aibs;
    /// <summary>
    /// The same ordering rule applies here: IndexStyle has to be initialized before IndexEntryStyle
    /// branches from it.
    /// </summary>
    public static readonly ResourceKey2 IndexStyle = Algorithms.aghc.Branch(StringTable2.Lookup(-2076986034));
    public static readonly ResourceKey2 IndexEntryStyle = IndexStyle.Branch(StringTable2.Lookup(-2076955947));
    public static readonly ResourceKey2 IndexHeadingStyle = Algorithms.aghk.Branch(StringTable2.Lookup(-2077908398));
}
