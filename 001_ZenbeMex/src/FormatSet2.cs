/*
 * Bundle of formatting parts, each built from the same pair of constructor values with a byte of 2
 * or 1, and Shadow is also given the SpacingBefore instance. Clone makes a memberwise copy and
 * replaces six parts, plus Color when it is set, with the results of their bsgf() calls. All other
 * parts keep the same references as the source.
 */
using System;

using ZenbeMex;

internal sealed class FormatSet2
{
public GridBase Highlight;
public ColorValue Color;
public NotationGrid CharacterStyle;
public SpecStringParser Spec;
public PageFormat PageSetup;
public CellGrid Cells;
public ImageEncoder SpacingBefore;
public ImageEncoder LineSpacing;
public ImageEncoder SpacingAfter;
public GridBase Indent;
public ListFormatBase Tabs;
public GridBase KeepTogether;
public GridBase Alignment;
public ChartBuilderEngine Shadow;
public GridBase Hidden;
public GridBase Underline;
public SampleTable Border;
public GridBase Locked;
public FormatSet2(int first, int second)
{
CharacterStyle = new NotationGrid(first, second, (byte) 2);
Spec = new SpecStringParser(first, second, (byte) 2);
PageSetup = new PageFormat(first, second, (byte) 2);
Cells = new CellGrid(first, second, 2);
SpacingBefore = new ImageEncoder(first, second, (byte) 2);
Tabs = new ListFormatBase(first, second, 2);
Indent = new GridBase(first, second, 2);
Alignment = new GridBase(first, second, 2);
Border = new SampleTable(first, second, (byte) 2);
Shadow = new ChartBuilderEngine(first, second, (byte) 2, SpacingBefore);
LineSpacing = new ImageEncoder(first, second, (byte) 1);
SpacingAfter = new ImageEncoder(first, second, (byte) 1);
KeepTogether = new GridBase(first, second, 1);
Hidden = new GridBase(first, second, 1);
Underline = new GridBase(first, second, 1);
Locked = new GridBase(first, second, 1);
Highlight = new GridBase(first, second, 1);
// Locked starts with false passed to bsgf, while Color is left null until a caller sets it.
Locked.bsgf((object) false);
}

public FormatSet2 Clone()
{
FormatSet2 copy;
try
{
copy = (FormatSet2) CloneCore();
} catch (Exception ex)
{
// Any failure of the memberwise copy is rethrown as an InvalidOperationException, with the first
// exception kept as the inner exception.
throw new InvalidOperationException(StringTable2.Lookup(-2076498785), ex);
}
copy.CharacterStyle = (NotationGrid)(object) CharacterStyle.bsgf();
copy.Spec = (SpecStringParser)(object) Spec.bsgf();
copy.PageSetup = (PageFormat)(object) PageSetup.bsgf();
copy.Cells = (CellGrid)(object) Cells.bsgf();
copy.SpacingBefore = (ImageEncoder)(object) SpacingBefore.bsgf();
copy.Tabs = (ListFormatBase)(object) Tabs.bsgf();
// Color may be null because the constructor never sets it.
if (Color != null)
{
copy.Color = (ColorValue)(object) Color.bsgf();
}
return copy;
}

public object CloneCore()
{
return MemberwiseClone();
}
}
