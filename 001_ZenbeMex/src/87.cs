/*
 * Groups unrelated internal helpers. FlagPropagator's static methods test a layout node and its
 * neighbours, then set ChangeFlags on them or call Refresh. EnumNameTables converts enum values to
 * and from names through tables that its static constructor builds once. TableCellLayout renders
 * table cells as fixed-width text into a LineBuffer that a nested table shares with its enclosing
 * layout. A row is driven by ResetToRowStart, then BeginCell, paragraph calls and EndCell for each
 * cell, then CommitRowEnd, and BeginCell must set the cell before EndCell reads it.
 * ValueConverter3 wraps typed reads and writes in call state from the context, and ResourceKey and
 * SourceTargetPair2 are plain holders.
 */
using System;
using System.Collections.Generic;
using System.Text;
using ZenbeMex;
using ZenbeMex.Saving;
using ZenbeMex.Tables;
using ZenbeMex.Drawing;
using ZenbeMex.Fonts;
using ParagraphAlignment = ZenbeMex.ParagraphAlignment;

/// <summary>
/// Immutable holder of a numeric id, its SessionContext and a CipherBase4. The constructor refuses
/// any scope whose dozt() is false, so every instance holds a scope that passed that check when it
/// was built.
/// </summary>
internal sealed class ResourceKey
{
    private readonly long keyId;
    private readonly SessionContext owner;
    private readonly CipherBase4 scope;

    public ResourceKey(long keyId, SessionContext owner, CipherBase4 scope)
    {
        // Validation runs before any field is assigned, so a rejected scope yields an exception
        // and no instance. The message and parameter name both come from StringTable2.
        if(!scope.dozt())
            throw new ArgumentException(StringTable2.Lookup(-2077967819), StringTable2.Lookup(-2077967792));

        this.keyId = keyId;
        this.owner = owner;
        this.scope = scope;
    }

    public long GetKeyId()
    {
        return keyId;
    }

    public SessionContext GetOwner()
    {
        return owner;
    }

    public CipherBase4 GetScope()
    {
        return scope;
    }
}
/// <summary>
/// Pairs a fixed SourceNode with an ErrorAction. The source is readonly, while SetTarget can
/// replace the target later, and every holder of the same instance then sees the new target.
/// </summary>
internal sealed class SourceTargetPair2
{
    private readonly SourceNode source;
    private ErrorAction target;

    public SourceTargetPair2(SourceNode source, ErrorAction target)
    {
        this.source = source;
        this.target = target;
    }

    public SourceNode GetSource()
    {
        return source;
    }

    public ErrorAction GetTarget()
    {
        return target;
    }

    public void SetTarget(ErrorAction target)
    {
        this.target = target;
    }
}
/// <summary>
/// Stateless static helpers; the public constructor creates an instance with nothing in it. Each
/// method takes a layout object or a range of them and tests conditions on it or its neighbours. It
/// then sets a ChangeFlags value, usually Invalidated, or calls Refresh on the matching node, and
/// none of them returns a result.
/// </summary>
internal sealed class FlagPropagator
{
    public FlagPropagator()
    {
    }

    /// <summary>
    /// Does nothing for a null row or when the Structure bit is clear. When Structure is present
    /// the whole flags value goes to the row's AsPage() object, so Structure|Reformat passes both
    /// bits, not just Structure.
    /// </summary>
    internal static void PropagateFlags(ChangeFlags flags, TableRowLayout row)
    {
        if(row == null)
        {
            return;
        }

        if((flags & ChangeFlags.Structure) != 0)
        {
            row.AsPage().SetFlag(flags);
        }
    }

    /// <summary>
    /// Sets ChangeFlags.Reformat on the cell with no condition and no null test.
    /// </summary>
    internal static void MarkFlagFive(CellNode cell)
    {
        cell.SetFlag(ChangeFlags.Reformat);
    }

    /// <summary>
    /// Acts only on primary paragraphs. A paragraph that does not end its story is invalidated
    /// directly. One that does end its story is invalidated only when HasFlaggedCell finds a
    /// flagged cell in its cxis() table, and short-circuiting means that search runs only in the
    /// EndsStory case.
    /// </summary>
    internal static void MarkIfAttached(ParagraphNode3 paragraph)
    {
        if(paragraph.IsPrimary())
        {
            if(!paragraph.EndsStory() || (HasFlaggedCell(paragraph.cxis())))
            {
                paragraph.SetFlag(ChangeFlags.Invalidated);
            }
        }
    }

    /// <summary>
    /// Invalidates the given entity and then each following sibling in turn. It stops at the first
    /// sibling that is not primary or at the end of the chain, so a null or non-primary start marks
    /// nothing.
    /// </summary>
    internal static void MarkChain(LayoutEntity2 entity)
    {
        for(; entity != null && entity.IsPrimary(); entity = entity.NextSibling())
        {
            entity.SetFlag(ChangeFlags.Invalidated);
        }
    }

    internal static void MarkBetween(int height, LayoutNode2 start, LayoutNode2 end)
    {
        // The height is compared before the loop because the loop moves start, and the comparison
        // must use the node that was passed in.
        bool heightChanged = height != start.Height();
        // Advances start along dhfb() while a next node exists, that node's dhew() is true and end
        // has not been reached. The body is empty because only the final position of start
        // matters.
        for(; start != end && start.dhfb() != null && start.dhfb().dhew(); start = start.dhfb())
        {
        }

        // The node after end is considered only when the height changed and the walk actually
        // arrived at end. It is invalidated if it is primary and starts a new story. For example,
        // heights 120 against 100 with an unbroken dhew() chain up to end invalidate end's next
        // sibling, while a chain that breaks earlier marks nothing.
        if(heightChanged && start == end)
        {
            LayoutEntity2 next = start.NextSibling();
            if(next != null && next.IsPrimary() && next.StartsNewStory())
            {
                next.SetFlag(ChangeFlags.Invalidated);
            }
        }
    }

    /// <summary>
    /// Calls yff() on the bounds' cbra() owner, then invalidates that owner's cbqu() when one
    /// exists. A null cbra() skips both steps. cbra() is called again for each use rather than kept
    /// in a local.
    /// </summary>
    internal static void MarkOwnerChain(BoundsInfo bounds)
    {
        if(bounds.cbra() != null)
        {
            bounds.cbra().yff();
            if(bounds.cbra().cbqu() != null)
            {
                bounds.cbra().cbqu().SetFlag(ChangeFlags.Invalidated);
            }
        }
    }

    /// <summary>
    /// Uses ApplyFlags rather than SetFlag, and only when the column exists and its marker's cbqv()
    /// is true. The marker returned by GetMarker() is not null-tested.
    /// </summary>
    internal static void MarkIfMatched(LayoutColumn column)
    {
        if((column != null) && column.GetMarker().cbqv())
        {
            column.ApplyFlags(ChangeFlags.Invalidated);
        }
    }

    /// <summary>
    /// Handles one narrow case. It invalidates the first line of the following paragraph when this
    /// paragraph sits under a Cell owner with a Row dnwv(). The following paragraph must be a
    /// dnwx() ParagraphBox with exactly one child, and that child's line must start and end on one
    /// dhfd() node whose fjwy is 21577.
    /// </summary>
    internal static void MarkConstantValue(CellClone clone)
    {
        // Null and every clone kind other than a paragraph are ignored here, so the ParagraphBox
        // cast below cannot fail.
        if((clone == null) || (clone.ElementType() != NodeKind9.Paragraph))
        {
            return;
        }

        ParagraphBox box = (ParagraphBox)clone;

        // Each link is null-tested before its aqwx() or dnwx() is read, and the final is-test
        // guarantees the cast on the next line succeeds.
        if((box.clex() != null) &&
            (box.clex().aqwx() == NodeKind9.Cell) &&
            (box.dnwv() != null) &&
            (box.dnwv().aqwx() == NodeKind9.Row) &&
            (box.dnwt() != null) && (box.dnwt().dnwx()) && (box.dnwt() is ParagraphBox))
        {
            ParagraphBox next = (ParagraphBox)box.dnwt();

            // IsEmpty is tested first, and equal first and last children then mean the paragraph
            // holds exactly one child.
            if((!next.IsEmpty()) && (next.GetFirstChild() == next.GetLastChild()))
            {
                LayoutNode2 line = next.GetFirstLine();
                // The line needs a clex() owner, a false ezit() and dhfd() equal to dhfg() under
                // ==. Only then is its fjwy field compared with 21577.
                if((line != null) && (line.clex() != null) && (!line.ezit()) && (line.dhfd() == line.dhfg()) && (line.dhfd().fjwy == 21577))
                {
                    line.SetFlag(ChangeFlags.Invalidated);
                }
            }
        }
    }

    /// <summary>
    /// Casts the clone to ParagraphBox with no type test, so any other clone kind throws
    /// InvalidCastException. It then invalidates every line from the first along the dhfb() chain
    /// until that returns null.
    /// </summary>
    internal static void MarkAllFrom(CellClone clone)
    {
        for(LayoutNode2 line = ((ParagraphBox)clone).GetFirstLine(); line != null; line = line.dhfb())
        {
            line.SetFlag(ChangeFlags.Invalidated);
        }
    }

    /// <summary>
    /// Starts at the table's first cell and walks backwards through GetPreviousNode, returning true
    /// at the first cell whose format reports bfbf(). The loop stops before testing a cell with no
    /// previous node. Given a chain A &lt;- B &lt;- C with C as the first cell, it tests C and B
    /// but not A, and a lone cell gives false.
    /// </summary>
    private static bool HasFlaggedCell(TableCell table)
    {
        for(TableCellNode cell = table.GetFirstCell(); cell != null && cell.GetPreviousNode() != null; cell = cell.GetPreviousNode())
        {
            if(cell.GetCellFormat().bfbf())
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Entities whose font kind is Symbol are skipped entirely. Otherwise the fourth container up
    /// has its eziv() target refreshed when three things hold: the entity has a container, its line
    /// reports dhfm(), and the third container up is an end marker. Only the first container is
    /// null-tested, so the three outer containers must exist whenever the earlier tests pass.
    /// </summary>
    internal static void MarkDescendants(LayoutEntity entity)
    {
        if(entity.GetFontKind() == CharType.Symbol)
        {
            return;
        }

        if((entity.GetContainer() != null) &&
            (entity.GetLine().dhfm()) &&
            (entity.GetContainer().GetContainer().GetContainer().IsEndMarker()) &&
            (entity.GetContainer().GetContainer().GetContainer().GetContainer().eziv() != null))
        {
            entity.GetContainer().GetContainer().GetContainer().GetContainer().eziv().Refresh();
        }
    }

    internal static void MarkBoundTarget(LayoutEntity entity)
    {
        // Qualifies entity kind 10754 and any kind that CharWidths.awqj accepts. For those, the
        // container's NextLink() is refreshed when both the container and the link exist.
        if((10754 == entity.EntityKind) || (CharWidths.awqj(entity.EntityKind)))
        {
            if(entity.GetContainer() != null && entity.GetContainer().NextLink() != null)
            {
                entity.GetContainer().NextLink().Refresh();
            }
        }
    }

    /// <summary>
    /// Refreshes the container's NextLink() only when the container and link exist, the link is
    /// primary and the container's eziw() is false. The &amp;&amp; chain is evaluated left to
    /// right, so no later call runs on a null container or link.
    /// </summary>
    internal static void MarkUnlessHidden(LayoutEntity entity)
    {
        if((entity.GetContainer() != null) &&
            (entity.GetContainer().NextLink() != null) &&
            (entity.GetContainer().NextLink().IsPrimary()) &&
            (!entity.GetContainer().eziw()))
        {
            entity.GetContainer().NextLink().Refresh();
        }
    }

    /// <summary>
    /// Needs a non-null cbrc() before it looks at the paired bounds from cbrb(). The paired node's
    /// cbqz() is refreshed when it exists and this bounds' own cbqv() is true.
    /// </summary>
    internal static void MarkPairedSibling(BoundsInfo bounds)
    {
        if(bounds.cbrc() != null)
        {
            BoundsInfo paired = bounds.cbrb();
            if((paired != null) && (paired.cbqz() != null) && bounds.cbqv())
            {
                paired.cbqz().Refresh();
            }
        }
    }

    internal static void MarkRange(LayoutColumn start, LayoutColumn end, int height)
    {
        LayoutEntity2 current = null;
        LayoutEntity2 last = null;
        // Runs only when start's height differs from the given height and end shares start's
        // container. Otherwise current stays null and the loop below does nothing.
        if((start.Height() != height) && (end.GetContainer() == start.GetContainer()))
        {
            // If end has an ahvi() node, marking starts there and stops after end.ahvh(), which is
            // marked too. If not, marking starts at end itself, and with last left null it
            // continues through every following sibling.
            current = end.ahvi();
            if(current == null)
            {
                current = end;
            }
            else
            {
                last = end.ahvh();
            }
        }

        for(; current != null; current = current.NextSibling())
        {
            current.SetFlag(ChangeFlags.Invalidated);
            // The break comes after SetFlag, so last is also marked. If last is never reached, the
            // walk runs until NextSibling() returns null.
            if(current == last)
            {
                break;
            }
        }
    }

    internal static void MarkExpression(ParagraphNode3 paragraph)
    {
        // Returns early unless the paragraph's clex() owner reports dnwx().
        if(!paragraph.clex().dnwx())
        {
            return;
        }

        // Resolves the related layout entity through TableHelper2.ResolveCell and invalidates it
        // when it is primary. A null result also stops at the type test below, because null is not
        // a LayoutNode2.
        LayoutEntity2 entity = TableHelper2.ResolveCell((StyledNode)paragraph, paragraph.GetContainer());
        if(entity != null && entity.IsPrimary())
        {
            entity.SetFlag(ChangeFlags.Invalidated);
        }

        if(!(entity is LayoutNode2))
        {
            return;
        }

        LayoutNode2 node = (LayoutNode2)entity;

        if(node.IsPrimary())
        {
            node.SetFlag(ChangeFlags.Invalidated);
        }
    }
}
/// <summary>
/// Base for typed element readers that report IsNullable as false. ReadValue and WriteValue are
/// sealed: each checks the context, gets a CallState from context.carr and prepares a cursor or
/// write state from it. It then passes the work to deea for reading or deec for writing.
/// </summary>
internal abstract class ValueConverter3<T0> : ElementReader2<T0>
{
    protected ValueConverter3()
    {
    }

    public override bool IsNullable
    {
        get { return false; }
    }

    /// <summary>
    /// Diagnostics2.awnq is called when context is null. The call state is built from the type
    /// argument passed in, the cursor is initialised from it, and deea fills value. The found flag
    /// deea reports is not passed back to the caller.
    /// </summary>
    public sealed override T0 ReadValue(ref Reader2 reader, Type type, SerializationContext context)
    {
        if(context == null)
            Diagnostics2.awnq(StringTable2.Lookup(-2076673900));

        CursorState cursor = default(CursorState);

        CallState call = context.carr(type, true, true, false, false);
        cursor.Initialize(call, false);

        deea(ref reader, type, context, ref cursor, out T0 value, out bool found);
        return value;
    }

    /// <summary>
    /// Unlike ReadValue, the call state here comes from typeof(T0) rather than a passed type. If
    /// deec throws anything, state.ccel runs and the bare throw rethrows the original exception
    /// with its stack trace. On success ccel is not called here.
    /// </summary>
    public sealed override void WriteValue(ValueWriter writer, T0 value, SerializationContext context)
    {
        if(context == null)
            Diagnostics2.awnq(StringTable2.Lookup(-2076673900));

        WriteState state = default(WriteState);

        CallState call = context.carr(typeof(T0), true, true, false, false);
        state.cced(call, null, false, false);

        try
        {
            deec(writer, value, context, ref state);
        }
        catch
        {
            state.ccel();
            throw;
        }
    }
}
/// <summary>
/// Two-way lookup between enum members and their names. Each table is built once in the static
/// constructor from a name array and a code array paired by position. Every Parse method returns
/// the code for a name or a fixed fallback, and every Format method returns the name for a code or
/// string.Empty.
/// </summary>
internal static class EnumNameTables
{
    /// <summary>
    /// One table per enum, each assigned only in the static constructor. The runtime runs that
    /// constructor before any Parse or Format method reads a table.
    /// </summary>
    private static readonly NameCodeTable axisKindTable;
    private static readonly NameCodeTable choiceSetFourTable;
    private static readonly NameCodeTable phaseTable;
    private static readonly NameCodeTable axisBuiltInUnitTable;
    private static readonly NameCodeTable toggleTable;
    private static readonly NameCodeTable axisCrossesTable;
    private static readonly NameCodeTable dataLabelPositionTable;
    private static readonly NameCodeTable ghpTable;
    private static readonly NameCodeTable jtdTable;
    private static readonly NameCodeTable cuoTable;
    private static readonly NameCodeTable qycTable;
    private static readonly NameCodeTable reservedKindTable;
    private static readonly NameCodeTable chartEnumValueTable;
    private static readonly NameCodeTable csvTable;
    private static readonly NameCodeTable legendPositionTable;
    private static readonly NameCodeTable markerSymbolTable;
    private static readonly NameCodeTable borderValueTable;
    private static readonly NameCodeTable daeTable;
    private static readonly NameCodeTable ukmTable;
    private static readonly NameCodeTable ntpTable;
    private static readonly NameCodeTable dezTable;
    private static readonly NameCodeTable choiceSetEighteenTable;
    private static readonly NameCodeTable choiceSetSixteenTable;
    private static readonly NameCodeTable opaqueChoiceTable;
    private static readonly NameCodeTable opaqueRankTable;
    private static readonly NameCodeTable tickLabelPositionTable;
    private static readonly NameCodeTable tickMarkTable;
    private static readonly NameCodeTable timeUnitTable;
    private static readonly NameCodeTable choiceSetOneTable;
    private static readonly NameCodeTable nixTable;
    private static readonly NameCodeTable umdTable;
    private static readonly NameCodeTable chartLegendPositionTable;
    private static readonly NameCodeTable chartAlignmentTable;
    private static readonly NameCodeTable kaTable;
    private static readonly NameCodeTable choiceSetSixTable;
    private static readonly NameCodeTable ruTable;
    private static readonly NameCodeTable nhdTable;
    private static readonly NameCodeTable kffTable;

    static EnumNameTables()
    {
        // In each call the i-th string names the i-th code, so a new member needs one entry in
        // both arrays at the same position. The same lookup key can appear in several tables, and
        // the first key here also opens the data label, legend and chart legend tables. It maps to
        // a different enum member in each because the tables are independent.
        axisKindTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076873746), StringTable2.Lookup(-2076887522), StringTable2.Lookup(-2076887506), StringTable2.Lookup(-2076887458) }, new int[] { ((int)AxisKind.Bottom), ((int)AxisKind.Left), ((int)AxisKind.Right), ((int)AxisKind.Top) });
        choiceSetFourTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076887394), StringTable2.Lookup(-2076764499) }, new int[] { ((int)ChoiceSetFour.First), ((int)ChoiceSetFour.Second) });
        phaseTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076320119), StringTable2.Lookup(-2076320071), StringTable2.Lookup(-2076320084), StringTable2.Lookup(-2076762352) }, new int[] { ((int)Phase.First), ((int)Phase.Second), ((int)Phase.Third), ((int)Phase.Fourth) });
        axisBuiltInUnitTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076320034), StringTable2.Lookup(-2076320049), StringTable2.Lookup(-2076320015), StringTable2.Lookup(-2076320030), StringTable2.Lookup(-2076323573), StringTable2.Lookup(-2076323580), StringTable2.Lookup(-2076323542), StringTable2.Lookup(-2076323489), StringTable2.Lookup(-2076323505), StringTable2.Lookup(-2076323457) }, new int[] { ((int)ZenbeMex.Drawing.Charts.AxisBuiltInUnit.Billions), ((int)ZenbeMex.Drawing.Charts.AxisBuiltInUnit.HundredMillions), ((int)ZenbeMex.Drawing.Charts.AxisBuiltInUnit.Hundreds), ((int)ZenbeMex.Drawing.Charts.AxisBuiltInUnit.HundredThousands), ((int)ZenbeMex.Drawing.Charts.AxisBuiltInUnit.Millions), ((int)ZenbeMex.Drawing.Charts.AxisBuiltInUnit.TenMillions), ((int)ZenbeMex.Drawing.Charts.AxisBuiltInUnit.TenThousands), ((int)ZenbeMex.Drawing.Charts.AxisBuiltInUnit.Thousands), ((int)ZenbeMex.Drawing.Charts.AxisBuiltInUnit.Trillions), ((int)ZenbeMex.Drawing.Charts.AxisBuiltInUnit.Percentage) });
        toggleTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076323474), StringTable2.Lookup(-2076323432) }, new int[] { ((int)Toggle.Off), ((int)Toggle.On) });
        axisCrossesTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076323445), StringTable2.Lookup(-2076906731), StringTable2.Lookup(-2076906749) }, new int[] { ((int)ZenbeMex.Drawing.Charts.AxisCrosses.Automatic), ((int)ZenbeMex.Drawing.Charts.AxisCrosses.Maximum), ((int)ZenbeMex.Drawing.Charts.AxisCrosses.Minimum) });
        dataLabelPositionTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076873746), StringTable2.Lookup(-2076993998), StringTable2.Lookup(-2076769999), StringTable2.Lookup(-2076323452), StringTable2.Lookup(-2076323401), StringTable2.Lookup(-2076887522), StringTable2.Lookup(-2076323421), StringTable2.Lookup(-2076887506), StringTable2.Lookup(-2076887458) }, new int[] { ((int)ZenbeMex.Drawing.Charts.ChartDataLabelPosition.Below), ((int)ZenbeMex.Drawing.Charts.ChartDataLabelPosition.BestFit), ((int)ZenbeMex.Drawing.Charts.ChartDataLabelPosition.Center), ((int)ZenbeMex.Drawing.Charts.ChartDataLabelPosition.InsideBase), ((int)ZenbeMex.Drawing.Charts.ChartDataLabelPosition.InsideEnd), ((int)ZenbeMex.Drawing.Charts.ChartDataLabelPosition.Left), ((int)ZenbeMex.Drawing.Charts.ChartDataLabelPosition.OutsideEnd), ((int)ZenbeMex.Drawing.Charts.ChartDataLabelPosition.Right), ((int)ZenbeMex.Drawing.Charts.ChartDataLabelPosition.Above) });
        ghpTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076323362), StringTable2.Lookup(-2076940222), StringTable2.Lookup(-2076887555) }, new int[] { ((int)GhpKind.First), ((int)GhpKind.Second), ((int)GhpKind.Third) });
        jtdTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076896511), StringTable2.Lookup(-2076887426) }, new int[] { ((int)JtdKind.First), ((int)JtdKind.Second) });
        cuoTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076726069), StringTable2.Lookup(-2076890459), StringTable2.Lookup(-2076887630) }, new int[] { ((int)CuoKind.First), ((int)CuoKind.Second), ((int)CuoKind.Third) });
        qycTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076768928), StringTable2.Lookup(-2076323372), StringTable2.Lookup(-2076323457), StringTable2.Lookup(-2076323387), StringTable2.Lookup(-2076323344) }, new int[] { ((int)QycKind.First), ((int)QycKind.Second), ((int)QycKind.Third), ((int)QycKind.Fourth), ((int)QycKind.Fifth) });
        reservedKindTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076769999), StringTable2.Lookup(-2076887522), StringTable2.Lookup(-2076887506) }, new int[] { ((int)ReservedKind.Center), ((int)ReservedKind.Left), ((int)ReservedKind.Right) });
        chartEnumValueTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076323357), StringTable2.Lookup(-2076323816) }, new int[] { ((int)ChartEnumValue.First), ((int)ChartEnumValue.Second) });
        csvTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076323829), StringTable2.Lookup(-2076323833) }, new int[] { ((int)CsvKind.First), ((int)CsvKind.Second) });
        legendPositionTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076873746), StringTable2.Lookup(-2076887522), StringTable2.Lookup(-2076887506), StringTable2.Lookup(-2076887458), StringTable2.Lookup(-2076874521) }, new int[] { ((int)ZenbeMex.Drawing.Charts.LegendPosition.Bottom), ((int)ZenbeMex.Drawing.Charts.LegendPosition.Left), ((int)ZenbeMex.Drawing.Charts.LegendPosition.Right), ((int)ZenbeMex.Drawing.Charts.LegendPosition.Top), ((int)ZenbeMex.Drawing.Charts.LegendPosition.TopRight) });
        markerSymbolTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076799154), StringTable2.Lookup(-2076799891), StringTable2.Lookup(-2076796616), StringTable2.Lookup(-2076894723), StringTable2.Lookup(-2076936680), StringTable2.Lookup(-2076323789), StringTable2.Lookup(-2076887630), StringTable2.Lookup(-2076720526), StringTable2.Lookup(-2076323795), StringTable2.Lookup(-2076795695), StringTable2.Lookup(-2076896511) }, new int[] { ((int)ZenbeMex.Drawing.Charts.MarkerSymbol.Circle), ((int)ZenbeMex.Drawing.Charts.MarkerSymbol.Dash), ((int)ZenbeMex.Drawing.Charts.MarkerSymbol.Diamond), ((int)ZenbeMex.Drawing.Charts.MarkerSymbol.Dot), ((int)ZenbeMex.Drawing.Charts.MarkerSymbol.None), ((int)ZenbeMex.Drawing.Charts.MarkerSymbol.Picture), ((int)ZenbeMex.Drawing.Charts.MarkerSymbol.Plus), ((int)ZenbeMex.Drawing.Charts.MarkerSymbol.Square), ((int)ZenbeMex.Drawing.Charts.MarkerSymbol.Star), ((int)ZenbeMex.Drawing.Charts.MarkerSymbol.Triangle), ((int)ZenbeMex.Drawing.Charts.MarkerSymbol.X) });
        borderValueTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076887394), StringTable2.Lookup(-2076798692) }, new int[] { ((int)BorderValue.First), ((int)BorderValue.Second) });
        daeTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076323750), StringTable2.Lookup(-2076323755) }, new int[] { ((int)DaeKind.First), ((int)DaeKind.Second) });
        ukmTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076997250), StringTable2.Lookup(-2076323776), StringTable2.Lookup(-2076323728) }, new int[] { ((int)UkmKind.First), ((int)UkmKind.Second), ((int)UkmKind.Third) });
        ntpTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076876362), StringTable2.Lookup(-2076323743), StringTable2.Lookup(-2076323696) }, new int[] { ((int)NtpKind.First), ((int)NtpKind.Second), ((int)NtpKind.Third) });
        dezTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076323710), StringTable2.Lookup(-2076323651), StringTable2.Lookup(-2076762352) }, new int[] { ((int)DezKind.First), ((int)DezKind.Second), ((int)DezKind.Third) });
        choiceSetEighteenTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076795550), StringTable2.Lookup(-2076323672), StringTable2.Lookup(-2076323651), StringTable2.Lookup(-2076936680), StringTable2.Lookup(-2076323617), StringTable2.Lookup(-2076323638) }, new int[] { ((int)ChoiceSetEighteen.First), ((int)ChoiceSetEighteen.Second), ((int)ChoiceSetEighteen.Third), ((int)ChoiceSetEighteen.None), ((int)ChoiceSetEighteen.Fourth), ((int)ChoiceSetEighteen.Fifth) });
        choiceSetSixteenTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076323585), StringTable2.Lookup(-2076323595), StringTable2.Lookup(-2076323614), StringTable2.Lookup(-2076323054), StringTable2.Lookup(-2076323069), StringTable2.Lookup(-2076323011) }, new int[] { ((int)ChoiceSetSixteen.First), ((int)ChoiceSetSixteen.Second), ((int)ChoiceSetSixteen.Third), ((int)ChoiceSetSixteen.Fourth), ((int)ChoiceSetSixteen.Fifth), ((int)ChoiceSetSixteen.Sixth) });
        opaqueChoiceTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076323038), StringTable2.Lookup(-2076887482) }, new int[] { ((int)OpaqueChoice.First), ((int)OpaqueChoice.Second) });
        opaqueRankTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076768867), StringTable2.Lookup(-2076768928), StringTable2.Lookup(-2076887727), StringTable2.Lookup(-2076769932), StringTable2.Lookup(-2076800189) }, new int[] { ((int)OpaqueRank.First), ((int)OpaqueRank.Second), ((int)OpaqueRank.Third), ((int)OpaqueRank.Fourth), ((int)OpaqueRank.Fifth) });
        tickLabelPositionTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076322977), StringTable2.Lookup(-2076322988), StringTable2.Lookup(-2076323006), StringTable2.Lookup(-2076936680) }, new int[] { ((int)ZenbeMex.Drawing.Charts.AxisTickLabelPosition.High), ((int)ZenbeMex.Drawing.Charts.AxisTickLabelPosition.Low), ((int)ZenbeMex.Drawing.Charts.AxisTickLabelPosition.NextToAxis), ((int)ZenbeMex.Drawing.Charts.AxisTickLabelPosition.None) });
        tickMarkTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076803054), StringTable2.Lookup(-2076903662), StringTable2.Lookup(-2076936680), StringTable2.Lookup(-2076322947) }, new int[] { ((int)ZenbeMex.Drawing.Charts.AxisTickMark.Cross), ((int)ZenbeMex.Drawing.Charts.AxisTickMark.Inside), ((int)ZenbeMex.Drawing.Charts.AxisTickMark.None), ((int)ZenbeMex.Drawing.Charts.AxisTickMark.Outside) });
        timeUnitTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076322965), StringTable2.Lookup(-2076322976), StringTable2.Lookup(-2076322925) }, new int[] { ((int)ZenbeMex.Drawing.Charts.AxisTimeUnit.Days), ((int)ZenbeMex.Drawing.Charts.AxisTimeUnit.Months), ((int)ZenbeMex.Drawing.Charts.AxisTimeUnit.Years) });
        choiceSetOneTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076322929), StringTable2.Lookup(-2076322939), StringTable2.Lookup(-2076322896), StringTable2.Lookup(-2076322898), StringTable2.Lookup(-2076322850), StringTable2.Lookup(-2076322869) }, new int[] { ((int)ChoiceSetOne.First), ((int)ChoiceSetOne.Second), ((int)ChoiceSetOne.Third), ((int)ChoiceSetOne.Fourth), ((int)ChoiceSetOne.Fifth), ((int)ChoiceSetOne.Sixth) });
        nixTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076800189), StringTable2.Lookup(-2076896511), StringTable2.Lookup(-2076887426), StringTable2.Lookup(-2076726193), StringTable2.Lookup(-2076322873), StringTable2.Lookup(-2076322819) }, new int[] { ((int)NixKind.First), ((int)NixKind.Second), ((int)NixKind.Third), ((int)NixKind.Fourth), ((int)NixKind.Fifth), ((int)NixKind.Sixth) });
        umdTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076764499), StringTable2.Lookup(-2076764489) }, new int[] { ((int)UmdKind.First), ((int)UmdKind.Second) });
        chartLegendPositionTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076887522), StringTable2.Lookup(-2076887458), StringTable2.Lookup(-2076887506), StringTable2.Lookup(-2076873746) }, new int[] { ((int)ChartLegendPosition.Left), ((int)ChartLegendPosition.Top), ((int)ChartLegendPosition.Right), ((int)ChartLegendPosition.Bottom) });
        chartAlignmentTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076906749), StringTable2.Lookup(-2076769999), StringTable2.Lookup(-2076906731) }, new int[] { ((int)ChartAlignmentKind.Minimum), ((int)ChartAlignmentKind.Center), ((int)ChartAlignmentKind.Maximum) });
        kaTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076322834), StringTable2.Lookup(-2076323299), StringTable2.Lookup(-2076798519), StringTable2.Lookup(-2076323321), StringTable2.Lookup(-2076323274), StringTable2.Lookup(-2076323290), StringTable2.Lookup(-2076323241), StringTable2.Lookup(-2076323263) }, new int[] { ((int)KaKind.First), ((int)KaKind.Second), ((int)KaKind.Third), ((int)KaKind.Fourth), ((int)KaKind.Fifth), ((int)KaKind.Sixth), ((int)KaKind.Seventh), ((int)KaKind.Eighth) });
        choiceSetSixTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076936680), StringTable2.Lookup(-2076323215), StringTable2.Lookup(-2076323225) }, new int[] { ((int)ChoiceSetSix.None), ((int)ChoiceSetSix.First), ((int)ChoiceSetSix.Second) });
        ruTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076936680), StringTable2.Lookup(-2076323183), StringTable2.Lookup(-2076323188) }, new int[] { ((int)RuKind.None), ((int)RuKind.First), ((int)RuKind.Second) });
        nhdTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076887522), StringTable2.Lookup(-2076887506) }, new int[] { ((int)NhdKind.Left), ((int)NhdKind.Right) });
        kffTable = AttributeListFactory.CreateAttributeList(new string[] { StringTable2.Lookup(-2076323150), StringTable2.Lookup(-2076323166) }, new int[] { ((int)KffKind.First), ((int)KffKind.Second) });
    }

    internal static AxisKind ParseDbx(string name)
    {
        // Any name the table does not hold gives AxisKind.Bottom.
        return (AxisKind)axisKindTable.GetCodeOr(name, ((int)AxisKind.Bottom));
    }

    internal static string FormatDbx(AxisKind value)
    {
        return axisKindTable.GetNameOr((int)(value), string.Empty);
    }

    /// <summary>
    /// The fallback here is ChoiceSetFour.Second rather than the first member, so an unmatched name
    /// reads as Second.
    /// </summary>
    internal static ChoiceSetFour ParseRfo(string name)
    {
        return (ChoiceSetFour)choiceSetFourTable.GetCodeOr(name, ((int)ChoiceSetFour.Second));
    }

    internal static string FormatRfo(ChoiceSetFour value)
    {
        return choiceSetFourTable.GetNameOr((int)(value), string.Empty);
    }

    internal static Phase ParseEp(string name)
    {
        return (Phase)phaseTable.GetCodeOr(name, ((int)Phase.First));
    }

    internal static string FormatEp(Phase value)
    {
        return phaseTable.GetNameOr((int)(value), string.Empty);
    }

    /// <summary>
    /// Unmatched names become Thousands. That member is also registered, so parsing an unknown name
    /// and formatting the result gives Thousands' registered name.
    /// </summary>
    internal static ZenbeMex.Drawing.Charts.AxisBuiltInUnit ParseAxisBuiltInUnit(string name)
    {
        return (ZenbeMex.Drawing.Charts.AxisBuiltInUnit)axisBuiltInUnitTable.GetCodeOr(name, ((int)ZenbeMex.Drawing.Charts.AxisBuiltInUnit.Thousands));
    }

    internal static string FormatAxisBuiltInUnit(ZenbeMex.Drawing.Charts.AxisBuiltInUnit value)
    {
        return axisBuiltInUnitTable.GetNameOr((int)(value), string.Empty);
    }

    internal static Toggle ParseGh(string name)
    {
        return (Toggle)toggleTable.GetCodeOr(name, ((int)Toggle.Off));
    }

    internal static string FormatGh(Toggle value)
    {
        return toggleTable.GetNameOr((int)(value), string.Empty);
    }

    internal static ZenbeMex.Drawing.Charts.AxisCrosses ParseAxisCrosses(string name)
    {
        return (ZenbeMex.Drawing.Charts.AxisCrosses)axisCrossesTable.GetCodeOr(name, ((int)ZenbeMex.Drawing.Charts.AxisCrosses.Automatic));
    }

    internal static string FormatAxisCrosses(ZenbeMex.Drawing.Charts.AxisCrosses value)
    {
        return axisCrossesTable.GetNameOr((int)(value), string.Empty);
    }

    /// <summary>
    /// The fallback is the raw code -1, which no entry in this table uses. The cast yields that
    /// number as a ChartDataLabelPosition, and formatting it again returns string.Empty.
    /// </summary>
    internal static ZenbeMex.Drawing.Charts.ChartDataLabelPosition ParseChartDataLabelPosition(string name)
    {
        return (ZenbeMex.Drawing.Charts.ChartDataLabelPosition)dataLabelPositionTable.GetCodeOr(name, -1);
    }

    internal static string FormatChartDataLabelPosition(ZenbeMex.Drawing.Charts.ChartDataLabelPosition value)
    {
        return dataLabelPositionTable.GetNameOr((int)(value), string.Empty);
    }

    internal static GhpKind ParseGhp(string name)
    {
        return (GhpKind)ghpTable.GetCodeOr(name, ((int)GhpKind.Third));
    }

    internal static string FormatGhp(GhpKind value)
    {
        return ghpTable.GetNameOr((int)(value), string.Empty);
    }

    internal static JtdKind ParseJtd(string name)
    {
        return (JtdKind)jtdTable.GetCodeOr(name, ((int)JtdKind.First));
    }

    internal static string FormatJtd(JtdKind value)
    {
        return jtdTable.GetNameOr((int)(value), string.Empty);
    }

    internal static CuoKind ParseCuo(string name)
    {
        return (CuoKind)cuoTable.GetCodeOr(name, ((int)CuoKind.First));
    }

    internal static string FormatCuo(CuoKind value)
    {
        return cuoTable.GetNameOr((int)(value), string.Empty);
    }

    internal static QycKind ParseQyc(string name)
    {
        return (QycKind)qycTable.GetCodeOr(name, ((int)QycKind.Second));
    }

    internal static string FormatQyc(QycKind value)
    {
        return qycTable.GetNameOr((int)(value), string.Empty);
    }

    internal static ReservedKind ParseGfu(string name)
    {
        return (ReservedKind)reservedKindTable.GetCodeOr(name, ((int)ReservedKind.Center));
    }

    internal static string FormatGfu(ReservedKind value)
    {
        return reservedKindTable.GetNameOr((int)(value), string.Empty);
    }

    internal static ChartEnumValue ParseJrl(string name)
    {
        return (ChartEnumValue)chartEnumValueTable.GetCodeOr(name, ((int)ChartEnumValue.Second));
    }

    internal static string FormatJrl(ChartEnumValue value)
    {
        return chartEnumValueTable.GetNameOr((int)(value), string.Empty);
    }

    internal static CsvKind ParseCsv(string name)
    {
        return (CsvKind)csvTable.GetCodeOr(name, ((int)CsvKind.Second));
    }

    internal static string FormatCsv(CsvKind value)
    {
        return csvTable.GetNameOr((int)(value), string.Empty);
    }

    internal static ZenbeMex.Drawing.Charts.LegendPosition ParseLegendPosition(string name)
    {
        return (ZenbeMex.Drawing.Charts.LegendPosition)legendPositionTable.GetCodeOr(name, ((int)ZenbeMex.Drawing.Charts.LegendPosition.Right));
    }

    internal static string FormatLegendPosition(ZenbeMex.Drawing.Charts.LegendPosition value)
    {
        return legendPositionTable.GetNameOr((int)(value), string.Empty);
    }

    /// <summary>
    /// Default is not one of the eleven registered names. An unmatched name therefore returns
    /// Default, FormatMarkerSymbol of that value gives string.Empty, and the two calls do not
    /// round-trip for it.
    /// </summary>
    internal static ZenbeMex.Drawing.Charts.MarkerSymbol ParseMarkerSymbol(string name)
    {
        return (ZenbeMex.Drawing.Charts.MarkerSymbol)markerSymbolTable.GetCodeOr(name, ((int)ZenbeMex.Drawing.Charts.MarkerSymbol.Default));
    }

    internal static string FormatMarkerSymbol(ZenbeMex.Drawing.Charts.MarkerSymbol value)
    {
        return markerSymbolTable.GetNameOr((int)(value), string.Empty);
    }

    internal static BorderValue ParseQwl(string name)
    {
        return (BorderValue)borderValueTable.GetCodeOr(name, ((int)BorderValue.Second));
    }

    internal static string FormatQwl(BorderValue value)
    {
        return borderValueTable.GetNameOr((int)(value), string.Empty);
    }

    internal static DaeKind ParseDae(string name)
    {
        return (DaeKind)daeTable.GetCodeOr(name, ((int)DaeKind.Second));
    }

    internal static string FormatDae(DaeKind value)
    {
        return daeTable.GetNameOr((int)(value), string.Empty);
    }

    internal static UkmKind ParseUkm(string name)
    {
        return (UkmKind)ukmTable.GetCodeOr(name, ((int)UkmKind.First));
    }

    internal static string FormatUkm(UkmKind value)
    {
        return ukmTable.GetNameOr((int)(value), string.Empty);
    }

    internal static NtpKind ParseNtp(string name)
    {
        return (NtpKind)ntpTable.GetCodeOr(name, ((int)NtpKind.First));
    }

    internal static string FormatNtp(NtpKind value)
    {
        return ntpTable.GetNameOr((int)(value), string.Empty);
    }

    internal static DezKind ParseDez(string name)
    {
        return (DezKind)dezTable.GetCodeOr(name, ((int)DezKind.Third));
    }

    internal static string FormatDez(DezKind value)
    {
        return dezTable.GetNameOr((int)(value), string.Empty);
    }

    internal static ChoiceSetEighteen ParseUwk(string name)
    {
        return (ChoiceSetEighteen)choiceSetEighteenTable.GetCodeOr(name, ((int)ChoiceSetEighteen.Third));
    }

    internal static string FormatUwk(ChoiceSetEighteen value)
    {
        return choiceSetEighteenTable.GetNameOr((int)(value), string.Empty);
    }

    internal static ChoiceSetSixteen ParseUth(string name)
    {
        return (ChoiceSetSixteen)choiceSetSixteenTable.GetCodeOr(name, ((int)ChoiceSetSixteen.First));
    }

    internal static string FormatUth(ChoiceSetSixteen value)
    {
        return choiceSetSixteenTable.GetNameOr((int)(value), string.Empty);
    }

    internal static OpaqueChoice ParseGld(string name)
    {
        return (OpaqueChoice)opaqueChoiceTable.GetCodeOr(name, ((int)OpaqueChoice.First));
    }

    internal static string FormatGld(OpaqueChoice value)
    {
        return opaqueChoiceTable.GetNameOr((int)(value), string.Empty);
    }

    internal static OpaqueRank ParseJwy(string name)
    {
        return (OpaqueRank)opaqueRankTable.GetCodeOr(name, ((int)OpaqueRank.First));
    }

    internal static string FormatJwy(OpaqueRank value)
    {
        return opaqueRankTable.GetNameOr((int)(value), string.Empty);
    }

    internal static ZenbeMex.Drawing.Charts.AxisTickLabelPosition ParseAxisTickLabelPosition(string name)
    {
        return (ZenbeMex.Drawing.Charts.AxisTickLabelPosition)tickLabelPositionTable.GetCodeOr(name, ((int)ZenbeMex.Drawing.Charts.AxisTickLabelPosition.NextToAxis));
    }

    internal static string FormatAxisTickLabelPosition(ZenbeMex.Drawing.Charts.AxisTickLabelPosition value)
    {
        return tickLabelPositionTable.GetNameOr((int)(value), string.Empty);
    }

    internal static ZenbeMex.Drawing.Charts.AxisTickMark ParseAxisTickMark(string name)
    {
        return (ZenbeMex.Drawing.Charts.AxisTickMark)tickMarkTable.GetCodeOr(name, ((int)ZenbeMex.Drawing.Charts.AxisTickMark.None));
    }

    internal static string FormatAxisTickMark(ZenbeMex.Drawing.Charts.AxisTickMark value)
    {
        return tickMarkTable.GetNameOr((int)(value), string.Empty);
    }

    internal static ZenbeMex.Drawing.Charts.AxisTimeUnit ParseAxisTimeUnit(string name)
    {
        return (ZenbeMex.Drawing.Charts.AxisTimeUnit)timeUnitTable.GetCodeOr(name, ((int)ZenbeMex.Drawing.Charts.AxisTimeUnit.Days));
    }

    internal static string FormatAxisTimeUnit(ZenbeMex.Drawing.Charts.AxisTimeUnit value)
    {
        return timeUnitTable.GetNameOr((int)(value), string.Empty);
    }

    internal static ChoiceSetOne ParseRbk(string name)
    {
        return (ChoiceSetOne)choiceSetOneTable.GetCodeOr(name, ((int)ChoiceSetOne.Second));
    }

    internal static string FormatRbk(ChoiceSetOne value)
    {
        return choiceSetOneTable.GetNameOr((int)(value), string.Empty);
    }

    internal static NixKind ParseNix(string name)
    {
        return (NixKind)nixTable.GetCodeOr(name, ((int)NixKind.First));
    }

    internal static string FormatNix(NixKind value)
    {
        return nixTable.GetNameOr((int)(value), string.Empty);
    }

    internal static UmdKind ParseUmd(string name)
    {
        return (UmdKind)umdTable.GetCodeOr(name, ((int)UmdKind.First));
    }

    internal static string FormatUmd(UmdKind value)
    {
        return umdTable.GetNameOr((int)(value), string.Empty);
    }

    /// <summary>
    /// The only parser whose fallback comes from the caller: an unmatched name returns defaultValue
    /// cast through int, whatever member that is.
    /// </summary>
    internal static ChartLegendPosition ParseNmlOrDefault(string name, ChartLegendPosition defaultValue)
    {
        return (ChartLegendPosition)chartLegendPositionTable.GetCodeOr(name, ((int)defaultValue));
    }

    internal static string FormatNml(ChartLegendPosition value)
    {
        return chartLegendPositionTable.GetNameOr((int)(value), string.Empty);
    }

    internal static ChartAlignmentKind ParseGsd(string name)
    {
        return (ChartAlignmentKind)chartAlignmentTable.GetCodeOr(name, ((int)ChartAlignmentKind.Center));
    }

    internal static string FormatGsd(ChartAlignmentKind value)
    {
        return chartAlignmentTable.GetNameOr((int)(value), string.Empty);
    }

    internal static KaKind ParseKa(string name)
    {
        return (KaKind)kaTable.GetCodeOr(name, ((int)KaKind.First));
    }

    internal static string FormatKa(KaKind value)
    {
        return kaTable.GetNameOr((int)(value), string.Empty);
    }

    /// <summary>
    /// None is both the fallback and a registered member here, so unmatched names format back to
    /// the name paired with None.
    /// </summary>
    internal static ChoiceSetSix ParseRiv(string name)
    {
        return (ChoiceSetSix)choiceSetSixTable.GetCodeOr(name, ((int)ChoiceSetSix.None));
    }

    internal static string FormatRiv(ChoiceSetSix value)
    {
        return choiceSetSixTable.GetNameOr((int)(value), string.Empty);
    }

    internal static RuKind ParseRu(string name)
    {
        return (RuKind)ruTable.GetCodeOr(name, ((int)RuKind.None));
    }

    internal static string FormatRu(RuKind value)
    {
        return ruTable.GetNameOr((int)(value), string.Empty);
    }

    internal static NhdKind ParseNhd(string name)
    {
        return (NhdKind)nhdTable.GetCodeOr(name, ((int)NhdKind.Left));
    }

    internal static string FormatNhd(NhdKind value)
    {
        return nhdTable.GetNameOr((int)(value), string.Empty);
    }

    internal static KffKind ParseKff(string name)
    {
        return (KffKind)kffTable.GetCodeOr(name, ((int)KffKind.First));
    }

    internal static string FormatKff(KffKind value)
    {
        return kffTable.GetNameOr((int)(value), string.Empty);
    }
}
/// <summary>
/// Lays out one table's cells side by side as fixed-width text. Cell widths become character counts
/// using an average character width derived from the table's run font sizes. Each cell writes from
/// an absolute column, the parent's start column plus this layout's column, into a LineBuffer
/// shared with any enclosing layout. Row bounds are kept as buffer aczr() values so every cell of a
/// row starts at the same value and the next row starts at the largest value any cell reached.
/// </summary>
internal sealed class TableCellLayout
{
    /// <summary>
    /// Set on this layout by a nested table's CommitRowEnd to that table's last row end. Zero means
    /// nothing is pending, and EndCell folds a positive value into rowEndLine.
    /// </summary>
    private int pendingRow;
    /// <summary>
    /// Average character width that ToChars divides by; the constructor sets it before converting
    /// any width.
    /// </summary>
    private double charWidth;

    /// <summary>
    /// Table left indent in characters. Each row restarts at this column after ResetToRowStart.
    /// </summary>
    private readonly int leftIndent;
    private readonly TableCellLayout parent;
    private readonly ZenbeMex.Saving.TxtSaveOptionsBase saveOptions;
    /// <summary>
    /// Obtained lazily by GetCurrentLine. A nested layout reuses its parent's buffer, so nested
    /// tables and their container write into one buffer.
    /// </summary>
    private LineBuffer line;
    private Cell cell;
    /// <summary>
    /// Start of the current cell in characters, relative to the parent's start column. EndCell
    /// moves it past the cell just finished.
    /// </summary>
    private int column;
    /// <summary>
    /// aczr() value at which every cell of the current row begins. rowEndLine below holds the
    /// largest value any cell of the row reached.
    /// </summary>
    private int rowStartLine;
    private int rowEndLine;
    /// <summary>
    /// Text of the current paragraph, collected by AppendText until EndParagraph writes it out.
    /// </summary>
    private readonly StringBuilder text = new StringBuilder();
    /// <summary>
    /// Paragraph whose alignment, read through fhfa().emkn(), WriteLine applies.
    /// </summary>
    private Paragraph paragraph;

    internal TableCellLayout(Table table, TableCellLayout parent, TxtSaveOptionsBase saveOptions)
    {
        // The character width must be set first because ToChars on the next line divides by it.
        // For example, runs of 100 characters at size 12 and 50 at size 10 give about 1.94, so a
        // left indent of 36 becomes 18 characters.
        SetCharWidth(ComputeCharWidth(table));

        // A negative table indent is clamped to zero before conversion, so rows start at or after
        // the parent's start column.
        leftIndent = ToChars(Math.Max(table.LeftIndent, 0));
        this.parent = parent;
        this.saveOptions = saveOptions;

        // parent is already assigned above, so GetCurrentLine here adopts the parent's buffer, and
        // both row markers start at that buffer's current aczr() value. A top-level layout keeps
        // both at zero.
        if (parent != null)
        {
            rowStartLine = GetCurrentLine().aczr();
            rowEndLine = GetCurrentLine().aczr();
        }

        SetPendingRow(0);
    }

    /// <summary>
    /// Prepares a new row by clearing the current cell and returning to the left indent.
    /// rowStartLine is left alone because CommitRowEnd of the previous row already moved it.
    /// </summary>
    internal void ResetToRowStart()
    {
        cell = null;
        column = leftIndent;
    }

    /// <summary>
    /// The next row starts where the furthest cell of this row ended. The same value is passed to
    /// the parent as its pending row, so the enclosing cell's EndCell extends its own row end to
    /// cover this nested table.
    /// </summary>
    internal void CommitRowEnd()
    {
        rowStartLine = rowEndLine;

        if (parent != null)
            parent.SetPendingRow(rowEndLine);
    }

    /// <summary>
    /// Returns false and writes nothing for a cell whose fisv().agvt() is set, leaving the buffer
    /// where it is. Otherwise aczs moves the buffer back to rowStartLine, so each cell of the row
    /// starts at the same value even after the previous cell went further.
    /// </summary>
    internal bool BeginCell(Cell cell)
    {
        this.cell = cell;
        if (IsSkippedCell())
            return false;

        GetCurrentLine().aczs(rowStartLine);
        return true;
    }

    /// <summary>
    /// Skipped cells neither advance the column nor change the row end. For other cells the column
    /// moves on by the cell width in characters. rowEndLine keeps the largest aczr() reached, so a
    /// cell ending at 7 after others ended at 5 moves the row end to 7.
    /// </summary>
    internal void EndCell()
    {
        if (IsSkippedCell())
            return;

        column += GetCellWidthInChars();
        rowEndLine = Math.Max(rowEndLine, GetCurrentLine().aczr());

        // A nested table inside this cell leaves its last row end in pendingRow. Folding it in
        // here keeps the outer row's end below the nested table's rows.
        if (GetPendingRow() > 0)
            AbsorbPendingRow();
    }

    /// <summary>
    /// pendingRow is reset to zero afterwards, so one nested table's value is absorbed only once.
    /// </summary>
    private void AbsorbPendingRow()
    {
        rowEndLine = Math.Max(rowEndLine, GetPendingRow());
        SetPendingRow(0);
    }

    /// <summary>
    /// Setting Length to 0 reuses the builder. Any text left from an unfinished previous paragraph
    /// is dropped.
    /// </summary>
    internal void BeginParagraph(Paragraph paragraph)
    {
        this.paragraph = paragraph;
        text.Length = 0;
    }

    /// <summary>
    /// Text that fits the available width goes out as one line, and longer text is split by
    /// WriteWrapped. Either way aczu() is then called once and the builder is emptied. An empty
    /// paragraph therefore still triggers aczu(), even though WriteLine writes nothing for it.
    /// </summary>
    internal void EndParagraph()
    {
        if (text.Length <= GetAvailableWidth())
            WriteLine(text.ToString());
        else
            WriteWrapped(text.ToString());

        GetCurrentLine().aczu();
        text.Length = 0;
    }

    /// <summary>
    /// A piece equal to the whole ParagraphBreak string ends the paragraph instead of being stored.
    /// The comparison is on the entire value, so a break embedded in longer text is appended
    /// unchanged.
    /// </summary>
    internal void AppendText(string value)
    {
        if (value == saveOptions.ParagraphBreak)
            EndParagraph();
        else
            text.Append(value);
    }

    /// <summary>
    /// Center pads on the left with half the spare width, rounded down. Width 10 and "abc" give a
    /// spare of 7, 7 / 2 = 3, PadLeft(6) and "   abc". Right pads up to the full width, and any
    /// other alignment returns the text as is. Callers pass text no longer than the available
    /// width, so spare is not negative.
    /// </summary>
    private string AlignText(string value, ParagraphAlignment alignment)
    {
        switch (alignment)
        {
            case ParagraphAlignment.Center:
                {
                    int spare = GetAvailableWidth() - value.Length;
                    return value.PadLeft(spare / 2 + value.Length);
                }
            case ParagraphAlignment.Right: return value.PadLeft(GetAvailableWidth());
        }

        return value;
    }

    /// <summary>
    /// Reads agvt() from the cell's fisv() properties. cell must already have been set by
    /// BeginCell.
    /// </summary>
    private bool IsSkippedCell()
    {
        return cell.fisv().agvt();
    }

    /// <summary>
    /// Empty text writes nothing, not even padding. When the buffer is shorter than this cell's
    /// start column, spaces are appended first so the text lands in its column. For example, start
    /// column 12 and buffer length 5 add 7 spaces.
    /// </summary>
    private void WriteLine(string value)
    {
        if (value.Length == 0)
            return;

        if (GetOverflow() < 0)
            line.aczq().Append(' ', -GetOverflow());

        string aligned = AlignText(value, paragraph.fhfa().emkn());
        GetCurrentLine().aczq().Append(aligned);
    }

    /// <summary>
    /// Writes the text in chunks sized by GetChunkLength, calling aczu() between chunks but not
    /// after the last one, because EndParagraph makes that call. Chunks are not trimmed, so
    /// whitespace at a break point starts the next chunk.
    /// </summary>
    private void WriteWrapped(string value)
    {
        int start = 0;
        while (start < value.Length)
        {
            int length = GetChunkLength(value, start);
            string chunk = value.Substring(start, length);
            WriteLine(chunk);

            start += length;
            if (start < value.Length)
                GetCurrentLine().aczu();
        }
    }

    /// <summary>
    /// The window is the lesser of the remaining text and the available width. The chunk ends just
    /// before the last position in the window where whitespace follows a non-whitespace character.
    /// With no such position the whole window is taken, cutting a word if needed.
    /// </summary>
    private int GetChunkLength(string value, int start)
    {
        // An available width below one would give an empty window. The buffer's aczr() value is
        // raised by one through aczs until GetAvailableWidth reports at least one column.
        while (GetAvailableWidth() < 1)
        {
            LineBuffer buffer = GetCurrentLine();
            int current = buffer.aczr();
            buffer.aczs(current + 1);
        }

        int i, breakAt = 0, limit = Math.Min(value.Length - start, GetAvailableWidth());
        // inWord starts from the first character, so leading whitespace is not taken as a break.
        // For example, "hello world foo" from 0 with width 13 scans "hello world f", sees breaks
        // at 5 and 11, and returns 11. The next call, from 11, scans " foo", finds no break after
        // a word and returns 4.
        bool inWord = !char.IsWhiteSpace(value[start]);
        for (i = 0; i < limit; i++)
        {
            int index = start + i;
            if (char.IsWhiteSpace(value[index]))
            {
                if (inWord)
                {
                    breakAt = index;
                    inWord = false;
                }
            }
            else
            {
                inWord = true;
            }
        }

        // breakAt is an absolute index, so subtracting start gives the chunk length. It can only
        // be zero when no break was found, because a break needs a non-whitespace character before
        // it.
        int length = breakAt == 0 ? limit : breakAt - start;
        return length;
    }

    private int GetPendingRow()
    {
        return pendingRow;
    }

    private void SetPendingRow(int row)
    {
        pendingRow = row;
    }

    /// <summary>
    /// Returns 0 when no cell is current, and otherwise at least 1, so even a very narrow cell
    /// takes one column. The raw width goes through UnitConverter.dprt before it is divided by the
    /// character width.
    /// </summary>
    private int GetCellWidthInChars()
    {
        if (cell == null)
            return 0;

        double width = UnitConverter.dprt(GetCellWidth());
        return Math.Max(ToChars(width), 1);
    }

    /// <summary>
    /// A cell whose agvr() is zero uses its own agvp() width. Otherwise the widths of the following
    /// cells whose agvr() is CellMerge.Previous are added, stopping at the first cell that is not.
    /// Widths 100, 50 and 70 with the last two marked Previous give 220.
    /// </summary>
    private int GetCellWidth()
    {
        CellProperties properties = cell.fisv();
        if ((int)properties.agvr() == 0)
            return properties.agvp();

        int width = properties.agvp();
        for (Cell next = cell.NextCell; next != null; next = next.NextCell)
        {
            if (next.fisv().agvr() != CellMerge.Previous)
                break;

            width += next.fisv().agvp();
        }

        return width;
    }

    /// <summary>
    /// The cast truncates toward zero, so 18.53 characters becomes 18.
    /// </summary>
    private int ToChars(double width)
    {
        return (int)(width / GetCharWidth());
    }

    private static double ComputeCharWidth(Table table)
    {
        return AverageCharWidth(CollectFontSizes(table));
    }

    /// <summary>
    /// Counts characters of text per font size, the afhn() of each run's ffyk(), so each size is
    /// weighted by how much text uses it. Repeated sizes add to the same entry.
    /// </summary>
    private static Dictionary<double, long> CollectFontSizes(Table table)
    {
        Dictionary<double, long> sizes = new Dictionary<double, long>();

        foreach (Run run in table.GetChildNodes(NodeType.Run, true))
        {
            if (sizes.ContainsKey(run.ffyk().afhn()))
                sizes[run.ffyk().afhn()] += run.Text.Length;
            else
                sizes.Add(run.ffyk().afhn(), run.Text.Length);
        }

        return sizes;
    }

    /// <summary>
    /// Returns the weighted mean font size times 0.6, divided by 3.5. For example, 100 characters
    /// at size 12 and 50 at size 10 give 1700 / 150 = 11.33, times 0.6 is 6.8, and divided by 3.5
    /// is about 1.94. A table with no runs, or only empty runs, falls back to 8.
    /// </summary>
    private static double AverageCharWidth(Dictionary<double, long> sizes)
    {
        if (sizes.Count == 0)
            return 8;

        double weighted = 0;
        long total = 0;
        foreach (KeyValuePair<double, long> entry in sizes)
        {
            total += entry.Value;
            weighted += entry.Value * entry.Key;
        }

        if (total == 0)
            return 8;

        return (weighted * 0.6) / total / 3.5;
    }

    /// <summary>
    /// Created on first use and cached afterwards. A nested layout takes its parent's buffer, which
    /// may itself come from a parent further up, while a top-level layout makes a new LineBuffer.
    /// </summary>
    internal LineBuffer GetCurrentLine()
    {
        if (line == null)
            line = parent != null ? parent.GetCurrentLine() : new LineBuffer();

        return line;
    }

    /// <summary>
    /// Length of the buffer's aczq() text minus this cell's absolute start column. A negative value
    /// means the buffer has not reached the cell yet, and a positive one means earlier text already
    /// runs into it.
    /// </summary>
    private int GetOverflow()
    {
        return GetCurrentLine().aczq().Length - GetStartColumn();
    }

    private int GetPositiveOverflow()
    {
        return Math.Max(GetOverflow(), 0);
    }

    /// <summary>
    /// Cell width minus any positive overflow, so width 20, start column 10 and buffer length 14
    /// leave 16 characters. A negative overflow is not added, because WriteLine fills that gap with
    /// spaces.
    /// </summary>
    private int GetAvailableWidth()
    {
        return GetCellWidthInChars() - GetPositiveOverflow();
    }

    /// <summary>
    /// Absolute column in the shared buffer, summing column offsets up the parent chain. A
    /// top-level layout contributes only its own column.
    /// </summary>
    private int GetStartColumn()
    {
        return GetParentStartColumn() + column;
    }

    private int GetParentStartColumn()
    {
        if (parent == null)
            return 0;

        return parent.GetStartColumn();
    }

    private double GetCharWidth()
    {
        return charWidth;
    }

    private void SetCharWidth(double width)
    {
        charWidth = width;
    }
}
