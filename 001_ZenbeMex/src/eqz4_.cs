/*
 * Holds two classes. NumberingBase finds where an item sits among its siblings, counting from the
 * start or the end, using a two-step query built from the item's own kind. FieldRuleSet parses an
 * argument list into up to three groups of four operands and fails unless every argument is
 * consumed. It can also collapse four equal properties into one attribute.
 */
using System;
using System.Collections.Generic;

internal abstract class NumberingBase : ItemResolverBase
{
    protected NumberingBase(NodeNavigator navigator, ColumnItem item, TableGridData grid) : base(navigator, item, grid) { }

    /// <summary>
    /// Returns the 1-based position of the first resolved item. It returns 0 when nothing resolves,
    /// no siblings are found, or the item is not among them by reference. With five siblings and
    /// the item at index 1, the start position is 2 and the end position is 5 - 1 = 4.
    /// </summary>
    protected int GetPosition(bool fromEnd)
    {
        IList<ColumnItem> items = ResolveItems();
        if (items.Count == 0)
            return 0;

        ColumnItem first = items[0];
        IList<ColumnItem> siblings = FindSiblings(first);
        if (siblings.Count == 0)
            return 0;

        for (int i = 0; i < siblings.Count; i++)
            if (object.ReferenceEquals(siblings[i], first))
                return !fromEnd ? i + 1 : siblings.Count - i;

        return 0;
    }

    private IList<ColumnItem> FindSiblings(ColumnItem item)
    {
        // Each setter gets a two-element array, one entry per query step. The second step's
        // shading filter comes from the item's kind through ToFilter, so an unmapped kind throws
        // here.
        TableGridData grid = new TableGridData();
        grid.SetRowBorders(new FlagSet05[] { FlagSet05.Parent, FlagSet05.Child });
        grid.SetFlags(new bool[] { false, true });
        grid.SetCellShadings(new FlagSet06[] { FlagSet06.Any, ToFilter(item.bjjt()) });
        grid.SetWidths(new int[] { 1, 1 });
        grid.SetOffsets(new int[] { 1, 1 });
        grid.SetHeights(new int[2]);

        return aipr.bpau(grid, item);
    }

    /// <summary>
    /// Maps each of the six kinds to the FlagSet06 member of the same name; any other value throws
    /// InvalidOperationException.
    /// </summary>
    private static FlagSet06 ToFilter(FlagSet02 kind)
    {
        switch (kind)
        {
            case FlagSet02.Row: return FlagSet06.Row;
            case FlagSet02.Cell: return FlagSet06.Cell;
            case FlagSet02.Shape: return FlagSet06.Shape;
            case FlagSet02.Table: return FlagSet06.Table;
            case FlagSet02.Paragraph: return FlagSet06.Paragraph;
            case FlagSet02.Section: return FlagSet06.Section;
            default: throw new InvalidOperationException(ggp.blia(-2076767389));
        }
    }
}

internal sealed class FieldRuleSet : CompositeMatcher
{
    private ColumnSpec[] columnSpecs;

    internal FieldRuleSet() : base(ggp.blia(-2076439755), false) { }

    internal override void aklz(RuleSink sink)
    {
        PropertyItem2 first = sink[ggp.blia(-2076439772)];
        PropertyItem2 second = sink[ggp.blia(-2076439729)];
        PropertyItem2 third = sink[ggp.blia(-2076440274)];
        PropertyItem2 fourth = sink[ggp.blia(-2076440325)];

        // Fires only when all four properties exist and equal the first. Then each item's cemy()
        // goes to sink.afsj, and a single NamedAttribute named by dxnp() carries the first item's
        // dosx() and dosy().
        if (first != null && first.Equals(second) && first.Equals(third) && first.Equals(fourth))
        {
            sink.afsj(first.cemy());
            sink.afsj(second.cemy());
            sink.afsj(third.cemy());
            sink.afsj(fourth.cemy());
            sink.afsm(new NamedAttribute(dxnp(), first.dosx(), first.dosy()));
        }
    }

    protected override PropertyBag5 Combine(ArgumentList3 arguments, bool optionA, bool optionB)
    {
        if (arguments.fbjo() == 0)
            return null;

        RuleSink sink = new RuleSink();
        // The groups parse from this copy, which ParseGroup shrinks as it takes arguments, so
        // later groups see only what earlier ones left.
        ArgumentList3 remaining = new ArgumentList3(arguments);

        PropertyBag5 firstGroup = ParseGroup(
            ParserRegistry.epyc(ggp.blia(-2076439696)),
            ParserRegistry.epyc(ggp.blia(-2076439651)),
            ParserRegistry.epyc(ggp.blia(-2076440208)),
            ParserRegistry.epyc(ggp.blia(-2076439799)),
            remaining, optionA, optionB);

        // Groups whose bags report an fbee() of zero are left out.
        if (firstGroup.fbee() != 0)
            sink.afsk(firstGroup);

        PropertyBag5 secondGroup = ParseGroup(
            ParserRegistry.epyc(ggp.blia(-2076439624)),
            ParserRegistry.epyc(ggp.blia(-2076439643)),
            ParserRegistry.epyc(ggp.blia(-2076440234)),
            ParserRegistry.epyc(ggp.blia(-2076440339)),
            remaining, optionA, optionB);
        if (secondGroup.fbee() != 0)
            sink.afsk(secondGroup);

        PropertyBag5 thirdGroup = ParseGroup(
            ParserRegistry.epyc(ggp.blia(-2076440133)),
            ParserRegistry.epyc(ggp.blia(-2076440160)),
            ParserRegistry.epyc(ggp.blia(-2076440308)),
            ParserRegistry.epyc(ggp.blia(-2076440125)),
            remaining, optionA, optionB);

        if (thirdGroup.fbee() != 0)
            sink.afsk(thirdGroup);

        // Any argument that no group head consumed makes the whole parse return null.
        if (remaining.fbjo() != 0)
            return null;

        return sink.afsl();
    }

    private static PropertyBag5 ParseGroup(OperandParser head, OperandParser second, OperandParser third, OperandParser fourth, ArgumentList3 arguments, bool optionA, bool optionB)
    {
        RuleSink sink = new RuleSink();

        int index = 0, consumed;
        // Scans for the first position where head.zwq matches. Only that match is used, and
        // consumed gives how many arguments it spans.
        while (index < arguments.fbjo())
        {
            PropertyItem2 item = head.zwq(arguments, index, optionA, optionB, out consumed);
            if (item == null)
            {
                index++;
                continue;
            }
            ArgumentList3 taken = new ArgumentList3();
            // Takes consumed arguments from the same index into taken, calling fbjn(index) after
            // each. The other three parsers then read only these taken arguments through abgk.
            for (; consumed != 0; consumed--)
            {
                taken.fbjo(arguments[index]);
                arguments.fbjn(index);
            }
            sink.afsm(item);
            foreach (OperandParser parser in new[] { second, third, fourth })
                sink.afsk(parser.abgk(taken, optionA, optionB));
            return sink.afsl();
        }
        // Reached only when head matches nowhere; each parser's epna(optionA) result is added when
        // not null.
        foreach (OperandParser parser in new[] { head, second, third, fourth })
        {
            PropertyItem2 item = parser.epna(optionA);
            if (item != null)
                sink.afsm(item);
        }

        return sink.afsl();
    }

    protected override EvalResult akmb(PropertyBag5 bag)
    {
        return null;
    }

    /// <summary>
    /// Built once and cached. The twelve specs use the same keys as Combine's three parser groups,
    /// in order, and only the first group's four are marked true.
    /// </summary>
    protected override ColumnSpec[] aklz()
    {
        if (columnSpecs != null)
            return columnSpecs;

        columnSpecs = new[]
        {
            new ColumnSpec(ggp.blia(-2076439696), true),
            new ColumnSpec(ggp.blia(-2076439651), true),
            new ColumnSpec(ggp.blia(-2076440208), true),
            new ColumnSpec(ggp.blia(-2076439799), true),
            new ColumnSpec(ggp.blia(-2076439624), false),
            new ColumnSpec(ggp.blia(-2076439643), false),
            new ColumnSpec(ggp.blia(-2076440234), false),
            new ColumnSpec(ggp.blia(-2076440339), false),
            new ColumnSpec(ggp.blia(-2076440133), false),
            new ColumnSpec(ggp.blia(-2076440160), false),
            new ColumnSpec(ggp.blia(-2076440308), false),
            new ColumnSpec(ggp.blia(-2076440125), false)
        };

        return columnSpecs;
    }
}
