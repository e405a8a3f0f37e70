/*
 * Translates layout enums to and from keyword strings fetched from StringTable by numeric id, with
 * one Parse and one Format method per enum. Each Parse compares its input against the keywords in
 * turn using ordinal, case-sensitive string equality, returns on the first match, and gives a
 * fixed fallback value when nothing matches. Each Format switches on the value and returns the
 * keyword stored under the same id that the matching Parse tests for that value. Some formatters
 * take flags that choose between two keywords the parser accepts, and two parsers report certain
 * alignment keywords to a LoadContext.
 */
using System;
using System.Collections.Generic;
using ZenbeMex;
using ZenbeMex.Drawing;

/// <summary>
/// Contains static methods that convert enum values to and from their string keywords
/// </summary>
internal static class EnumStringMapper
{

/// <summary>
/// Unmatched input falls back to None, so it reads the same as the explicit None keyword. That
/// keyword, id 1247103498, is also the None keyword for DropCapPosition, WrapType and TabLeader.
/// </summary>
internal static ItemKind ParseLineScope(String d)
{
if (d == StringTable.Get(1247788393))
return ItemKind.AllLines;
if (d == StringTable.Get(1247788378))
return ItemKind.FirstAndLastLine;
if (d == StringTable.Get(1247788355))
return ItemKind.FirstLineOnly;
if (d == StringTable.Get(1247788343))
return ItemKind.LastLineOnly;
if (d == StringTable.Get(1247103498))
return ItemKind.None;
return ItemKind.None;
}

/// <summary>
/// Emits the keyword under the same id that ParseLineScope tests for each value. A value outside
/// the five cases, such as an unnamed integer cast to ItemKind, yields an empty string.
/// </summary>
internal static String FormatLineScope(ItemKind d)
{
switch (d)
{
case ItemKind.AllLines:
return StringTable.Get(1247788393);
case ItemKind.FirstAndLastLine:
return StringTable.Get(1247788378);
case ItemKind.FirstLineOnly:
return StringTable.Get(1247788355);
case ItemKind.LastLineOnly:
return StringTable.Get(1247788343);
case ItemKind.None:
return StringTable.Get(1247103498);
default:
return String.Empty;
}
}

/// <summary>
/// Top and Center share ids 1247104922 and 1247037715 with VerticalAlignment. Auto shares id
/// 1247159308 with WrapType.Inline and HeightRule.Auto. Unmatched input falls back to Auto.
/// </summary>
internal static BaselineAlignment ParseBaselineAlignment(String d)
{
if (d == StringTable.Get(1247104922))
return BaselineAlignment.Top;
if (d == StringTable.Get(1247037715))
return BaselineAlignment.Center;
if (d == StringTable.Get(1246913992))
return BaselineAlignment.Baseline;
if (d == StringTable.Get(1247259707))
return BaselineAlignment.Bottom;
if (d == StringTable.Get(1247159308))
return BaselineAlignment.Auto;
return BaselineAlignment.Auto;
}

internal static String FormatBaselineAlignment(BaselineAlignment d)
{
switch (d)
{
case BaselineAlignment.Top:
return StringTable.Get(1247104922);
case BaselineAlignment.Center:
return StringTable.Get(1247037715);
case BaselineAlignment.Baseline:
return StringTable.Get(1246913992);
case BaselineAlignment.Bottom:
return StringTable.Get(1247259707);
case BaselineAlignment.Auto:
return StringTable.Get(1247159308);
default:
return String.Empty;
}
}

/// <summary>
/// Margin reuses id 1247103405, the same keyword that the relative-position parsers read as Margin.
/// Unmatched input gives None.
/// </summary>
internal static DropCapPosition ParseDropCapPosition(String d)
{
if (d == StringTable.Get(1247103498))
return DropCapPosition.None;
if (d == StringTable.Get(1247788324))
return DropCapPosition.Normal;
if (d == StringTable.Get(1247103405))
return DropCapPosition.Margin;
return DropCapPosition.None;
}

internal static String FormatDropCapPosition(DropCapPosition d)
{
switch (d)
{
case DropCapPosition.None:
return StringTable.Get(1247103498);
case DropCapPosition.Normal:
return StringTable.Get(1247788324);
case DropCapPosition.Margin:
return StringTable.Get(1247103405);
default:
return String.Empty;
}
}

/// <summary>
/// None has no keyword of its own here and is reached only as the fallback.
/// </summary>
internal static VerticalAlignment ParseVerticalAlignment(String d)
{
if (d == StringTable.Get(1247183858))
return VerticalAlignment.Inline;
if (d == StringTable.Get(1247104922))
return VerticalAlignment.Top;
if (d == StringTable.Get(1247037715))
return VerticalAlignment.Center;
if (d == StringTable.Get(1247259707))
return VerticalAlignment.Bottom;
if (d == StringTable.Get(1247259746))
return VerticalAlignment.Inside;
if (d == StringTable.Get(1247259741))
return VerticalAlignment.Outside;
return VerticalAlignment.None;
}

/// <summary>
/// VerticalAlignment.None has no case, so it formats as an empty string, the same as any unlisted
/// value.
/// </summary>
internal static String FormatVerticalAlignment(VerticalAlignment d)
{
switch (d)
{
case VerticalAlignment.Inline:
return StringTable.Get(1247183858);
case VerticalAlignment.Top:
return StringTable.Get(1247104922);
case VerticalAlignment.Center:
return StringTable.Get(1247037715);
case VerticalAlignment.Bottom:
return StringTable.Get(1247259707);
case VerticalAlignment.Inside:
return StringTable.Get(1247259746);
case VerticalAlignment.Outside:
return StringTable.Get(1247259741);
default:
return String.Empty;
}
}

/// <summary>
/// Left uses id 1247104941 and Right uses id 1247259727. These are the non-directional keywords
/// that ParseParagraphAlignment and ParseTabAlignment also accept. None is only the fallback.
/// </summary>
internal static HorizontalAlignment ParseHorizontalAlignment(String d)
{
if (d == StringTable.Get(1247104941))
return HorizontalAlignment.Left;
if (d == StringTable.Get(1247037715))
return HorizontalAlignment.Center;
if (d == StringTable.Get(1247259727))
return HorizontalAlignment.Right;
if (d == StringTable.Get(1247259746))
return HorizontalAlignment.Inside;
if (d == StringTable.Get(1247259741))
return HorizontalAlignment.Outside;
return HorizontalAlignment.None;
}

/// <summary>
/// HorizontalAlignment.None has no case and formats as an empty string.
/// </summary>
internal static String FormatHorizontalAlignment(HorizontalAlignment d)
{
switch (d)
{
case HorizontalAlignment.Left:
return StringTable.Get(1247104941);
case HorizontalAlignment.Center:
return StringTable.Get(1247037715);
case HorizontalAlignment.Right:
return StringTable.Get(1247259727);
case HorizontalAlignment.Inside:
return StringTable.Get(1247259746);
case HorizontalAlignment.Outside:
return StringTable.Get(1247259741);
default:
return String.Empty;
}
}

/// <summary>
/// Unmatched input gives Column, the value of the first keyword checked.
/// </summary>
internal static RelativeHorizontalPosition ParseRelativeHorizontalPosition(String d)
{
if (d == StringTable.Get(1247207609))
return RelativeHorizontalPosition.Column;
if (d == StringTable.Get(1247103405))
return RelativeHorizontalPosition.Margin;
if (d == StringTable.Get(1247259847))
return RelativeHorizontalPosition.Page;
return RelativeHorizontalPosition.Column;
}

internal static String FormatRelativeHorizontalPosition(RelativeHorizontalPosition d)
{
switch (d)
{
case RelativeHorizontalPosition.Column:
return StringTable.Get(1247207609);
case RelativeHorizontalPosition.Margin:
return StringTable.Get(1247103405);
case RelativeHorizontalPosition.Page:
return StringTable.Get(1247259847);
default:
return String.Empty;
}
}

/// <summary>
/// Id 1247207609 is the Column keyword for the horizontal enum and the Paragraph keyword here, so
/// one string names different anchors depending on the axis. Unmatched input gives Margin rather
/// than the first value checked.
/// </summary>
internal static RelativeVerticalPosition ParseRelativeVerticalPosition(String d)
{
if (d == StringTable.Get(1247207609))
return RelativeVerticalPosition.Paragraph;
if (d == StringTable.Get(1247103405))
return RelativeVerticalPosition.Margin;
if (d == StringTable.Get(1247259847))
return RelativeVerticalPosition.Page;
return RelativeVerticalPosition.Margin;
}

internal static String FormatRelativeVerticalPosition(RelativeVerticalPosition d)
{
switch (d)
{
case RelativeVerticalPosition.Paragraph:
return StringTable.Get(1247207609);
case RelativeVerticalPosition.Margin:
return StringTable.Get(1247103405);
case RelativeVerticalPosition.Page:
return StringTable.Get(1247259847);
default:
return String.Empty;
}
}

/// <summary>
/// TopBottom accepts either of two keywords, and FormatWrapType picks between them with its flag.
/// Inline reuses id 1247159308, which BaselineAlignment and HeightRule read as Auto.
/// </summary>
internal static WrapType ParseWrapType(String d)
{
if (d == StringTable.Get(1247788305) || d == StringTable.Get(1247788289))
return WrapType.TopBottom;
if (d == StringTable.Get(1247798502))
return WrapType.Square;
if (d == StringTable.Get(1247798567))
return WrapType.Tight;
if (d == StringTable.Get(1247798547))
return WrapType.Through;
if (d == StringTable.Get(1247159308))
return WrapType.Inline;
if (d == StringTable.Get(1247103498))
return WrapType.None;
return WrapType.None;
}

internal static String FormatWrapType(WrapType d, bool e)
{
switch (d)
{
case WrapType.TopBottom:
// Example: FormatWrapType(WrapType.TopBottom, true) returns the id 1247788305 keyword, and false
// returns the id 1247788289 keyword. Both parse back to TopBottom.
return e ? StringTable.Get(1247788305):StringTable.Get(1247788289);
case WrapType.Square:
return StringTable.Get(1247798502);
case WrapType.Tight:
return StringTable.Get(1247798567);
case WrapType.Through:
return StringTable.Get(1247798547);
case WrapType.Inline:
return StringTable.Get(1247159308);
case WrapType.None:
return StringTable.Get(1247103498);
default:
return String.Empty;
}
}

/// <summary>
/// AtLeast accepts two keywords, the same pair that LineSpacingRule uses. Unmatched input gives
/// Auto.
/// </summary>
internal static HeightRule ParseHeightRule(String d)
{
if (d == StringTable.Get(1247159308))
return HeightRule.Auto;
if (d == StringTable.Get(1247158356))
return HeightRule.Exactly;
if (d == StringTable.Get(1247788272) || d == StringTable.Get(1247739757))
return HeightRule.AtLeast;
return HeightRule.Auto;
}

internal static String FormatHeightRule(HeightRule d, bool e)
{
switch (d)
{
case HeightRule.Auto:
return StringTable.Get(1247159308);
case HeightRule.Exactly:
return StringTable.Get(1247158356);
case HeightRule.AtLeast:
// The flag picks id 1247788272 when true and id 1247739757 when false, matching
// FormatLineSpacingRule.
return e ? StringTable.Get(1247788272):StringTable.Get(1247739757);
default:
return String.Empty;
}
}

/// <summary>
/// Id 1247159308 maps to Multiple here, while HeightRule reads it as Auto, so the two enums share
/// keywords but not meanings. Both AtLeast ids and any unmatched input give AtLeast.
/// </summary>
internal static LineSpacingRule ParseLineSpacingRule(String d)
{
if (d == StringTable.Get(1247159308))
return LineSpacingRule.Multiple;
if (d == StringTable.Get(1247158356))
return LineSpacingRule.Exactly;
if (d == StringTable.Get(1247788272))
return LineSpacingRule.AtLeast;
if (d == StringTable.Get(1247739757))
return LineSpacingRule.AtLeast;
return LineSpacingRule.AtLeast;
}

internal static String FormatLineSpacingRule(LineSpacingRule d, bool e)
{
switch (d)
{
case LineSpacingRule.Multiple:
return StringTable.Get(1247159308);
case LineSpacingRule.Exactly:
return StringTable.Get(1247158356);
case LineSpacingRule.AtLeast:
return e ? StringTable.Get(1247788272):StringTable.Get(1247739757);
default:
return String.Empty;
}
}

/// <summary>
/// The keywords under ids 1246911068 and 1247105901 read as Left and Right but also call
/// e.NoteDirectionalAlignment. Unlike ParseTabAlignment there is no null check, so e must be
/// non-null when those keywords arrive. Each kashida and Thai value accepts two keywords, and
/// unmatched input gives Left.
/// </summary>
internal static ParagraphAlignment ParseParagraphAlignment(String d, LoadContext e)
{
if (d == StringTable.Get(1246911068))
{
e.NoteDirectionalAlignment();
return ParagraphAlignment.Left;
}
if (d == StringTable.Get(1247104941))
return ParagraphAlignment.Left;
if (d == StringTable.Get(1247037715))
return ParagraphAlignment.Center;
if (d == StringTable.Get(1247259727))
return ParagraphAlignment.Right;
if (d == StringTable.Get(1247105901))
{
e.NoteDirectionalAlignment();
return ParagraphAlignment.Right;
}
if (d == StringTable.Get(1247183712))
return ParagraphAlignment.Justify;
if (d == StringTable.Get(1247788258))
return ParagraphAlignment.Distributed;
if (d == StringTable.Get(1247788224) || d == StringTable.Get(1247788241))
return ParagraphAlignment.ArabicLowKashida;
if (d == StringTable.Get(1247788168) || d == StringTable.Get(1247788196))
return ParagraphAlignment.ArabicMediumKashida;
if (d == StringTable.Get(1247788134) || d == StringTable.Get(1247788214))
return ParagraphAlignment.ArabicHighKashida;
if (d == StringTable.Get(1247788107) || d == StringTable.Get(1247788147))
return ParagraphAlignment.ThaiDistributed;
return ParagraphAlignment.Left;
}

/// <summary>
/// r selects the directional Left and Right keywords only when e is set and q is
/// ExportMode3.Iso29500Strict, while the kashida and Thai pairs depend on e alone. Example: e true
/// with a non-strict q gives id 1247104941 for Left but id 1247788241 for ArabicLowKashida. With e
/// false they give 1247104941 and 1247788224.
/// </summary>
internal static String FormatParagraphAlignment(ParagraphAlignment d, bool e, ExportMode3 q)
{
bool r= e && q == ExportMode3.Iso29500Strict;
switch (d)
{
case ParagraphAlignment.Left:
return r ? StringTable.Get(1246911068):StringTable.Get(1247104941);
case ParagraphAlignment.Center:
return StringTable.Get(1247037715);
case ParagraphAlignment.Right:
return r ? StringTable.Get(1247105901):StringTable.Get(1247259727);
case ParagraphAlignment.Justify:
return StringTable.Get(1247183712);
case ParagraphAlignment.Distributed:
return StringTable.Get(1247788258);
case ParagraphAlignment.ArabicLowKashida:
return e ? StringTable.Get(1247788241):StringTable.Get(1247788224);
case ParagraphAlignment.ArabicMediumKashida:
return e ? StringTable.Get(1247788196):StringTable.Get(1247788168);
case ParagraphAlignment.ArabicHighKashida:
return e ? StringTable.Get(1247788214):StringTable.Get(1247788134);
case ParagraphAlignment.ThaiDistributed:
return e ? StringTable.Get(1247788147):StringTable.Get(1247788107);
default:
return String.Empty;
}
}

/// <summary>
/// MiddleDot accepts two keywords and the other values one each. Unmatched input gives None.
/// </summary>
internal static TabLeader ParseTabLeader(String d)
{
if (d == StringTable.Get(1247103498))
return TabLeader.None;
if (d == StringTable.Get(1247034141))
return TabLeader.Dots;
if (d == StringTable.Get(1247024798))
return TabLeader.Dashes;
if (d == StringTable.Get(1247024298))
return TabLeader.Line;
if (d == StringTable.Get(1247256966))
return TabLeader.Heavy;
if (d == StringTable.Get(1246924999) || d == StringTable.Get(1247788093))
return TabLeader.MiddleDot;
return TabLeader.None;
}

internal static String FormatTabLeader(TabLeader d, bool e)
{
switch (d)
{
case TabLeader.None:
return StringTable.Get(1247103498);
case TabLeader.Dots:
return StringTable.Get(1247034141);
case TabLeader.Dashes:
return StringTable.Get(1247024798);
case TabLeader.Line:
return StringTable.Get(1247024298);
case TabLeader.Heavy:
return StringTable.Get(1247256966);
case TabLeader.MiddleDot:
// The flag emits id 1246924999 when true and id 1247788093 when false, and ParseTabLeader accepts
// both.
return e ? StringTable.Get(1246924999):StringTable.Get(1247788093);
default:
return String.Empty;
}
}

/// <summary>
/// e may be null here, and directional keywords are reported only when it is given. Left and Right
/// also accept the literal one-letter strings "l" and "r". Center and Decimal each accept a second
/// id that FormatTabAlignment never emits. Unmatched input gives Clear.
/// </summary>
internal static TabAlignment ParseTabAlignment(String d, LoadContext e)
{
if (d == StringTable.Get(1247252494))
return TabAlignment.Clear;
if (d == StringTable.Get(1246911068))
{
if (e != null)
e.NoteDirectionalAlignment();
return TabAlignment.Left;
}
if (d == StringTable.Get(1247104941) || d == "l")
return TabAlignment.Left;
if (d == StringTable.Get(1247037715) || d == StringTable.Get(1247158368))
return TabAlignment.Center;
if (d == StringTable.Get(1247105901))
{
if (e != null)
e.NoteDirectionalAlignment();
return TabAlignment.Right;
}
if (d == StringTable.Get(1247259727) || d == "r")
return TabAlignment.Right;
if (d == StringTable.Get(1247136160) || d == StringTable.Get(1247253507))
return TabAlignment.Decimal;
if (d == StringTable.Get(1247022033))
return TabAlignment.Bar;
if (d == StringTable.Get(1247038764) || d == StringTable.Get(1247653620))
return TabAlignment.List;
return TabAlignment.Clear;
}

/// <summary>
/// Left and Right use the directional keywords only when e and f are both true, while List depends
/// on e alone. Example: e true and f false give id 1247104941 for Left and id 1247653620 for List.
/// </summary>
internal static String FormatTabAlignment(TabAlignment d, bool e, bool f)
{
switch (d)
{
case TabAlignment.Clear:
return StringTable.Get(1247252494);
case TabAlignment.Left:
return e && f ? StringTable.Get(1246911068):StringTable.Get(1247104941);
case TabAlignment.Center:
return StringTable.Get(1247037715);
case TabAlignment.Right:
return e && f ? StringTable.Get(1247105901):StringTable.Get(1247259727);
case TabAlignment.Decimal:
return StringTable.Get(1247136160);
case TabAlignment.Bar:
return StringTable.Get(1247022033);
case TabAlignment.List:
return e ? StringTable.Get(1247653620):StringTable.Get(1247038764);
default:
return String.Empty;
}
}
}
