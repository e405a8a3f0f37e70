/// <summary>
/// Parses a composite set of twelve operand columns arranged as three groups of four, and merges
/// four equal entries into one. Combine works on a copy of the arguments. For each group,
/// ParseGroup looks for an argument its first parser accepts, moves that argument and the ones it
/// reports as unparsed out of the shared copy, and hands them to the other three parsers. The
/// groups run in order, so a later group only sees what earlier groups left, and the result is null
/// unless every argument was consumed. aklz(RuleSink) works the other way: when four looked-up
/// entries are present and equal, it replaces them with one NamedAttribute.
/// </summary>
internal sealed class ConditionalFieldMatcher : CompositeMatcher
{
    /// <summary>
    /// Filled once by aklz(). The twelve columns use the same keys, in the same order, as the three
    /// groups that Combine parses.
    /// </summary>
    private ColumnSpec[] columnSpecs;

    internal ConditionalFieldMatcher()
        : base(StringTable2.Lookup(-2076936698), false)
    {
    }

    /// <summary>
    /// Needs the first entry to be non-null and equal to each of the other three; otherwise it
    /// returns without changing the sink.
    /// </summary>
    internal override void aklz(RuleSink sourceCommandNames)
    {
        PropertyItem2 marginTop = sourceCommandNames[StringTable2.Lookup(-2076940052)];
        PropertyItem2 marginRight = sourceCommandNames[StringTable2.Lookup(-2076442051)];
        PropertyItem2 marginBottom = sourceCommandNames[StringTable2.Lookup(-2076441614)];
        PropertyItem2 marginLeft = sourceCommandNames[StringTable2.Lookup(-2076939501)];

        if (marginTop == null || !marginTop.Equals(marginRight) ||
            !marginTop.Equals(marginBottom) || !marginTop.Equals(marginLeft))
            return;

        // If all four values are the same then replace them with a single command.
        sourceCommandNames.afsj(marginTop.cemy());
        sourceCommandNames.afsj(marginRight.cemy());
        sourceCommandNames.afsj(marginBottom.cemy());
        sourceCommandNames.afsj(marginLeft.cemy());

        // The merged entry takes dxnp() as its name and copies dosx() and dosy() from the first
        // entry, which equals the other three.
        sourceCommandNames.afsm(new NamedAttribute(dxnp(), marginTop.dosx(), marginTop.dosy()));
    }

    protected override PropertyBag5 Combine(ArgumentList3 arguments, bool needToCreate, bool mayBecomeDefault)
    {
        // An empty argument list yields null rather than an empty bag.
        if (arguments.fbjo() == 0)
            return null;

        RuleSink commandList = new RuleSink();
        // The groups consume entries from this copy, so the caller's list is left as it was.
        ArgumentList3 remainingInput = new ArgumentList3(arguments);

        PropertyBag5 opdg = ParseGroup(ParserRegistry.epyc(StringTable2.Lookup(-2076438561)), ParserRegistry.epyc(StringTable2.Lookup(-2076438915)),
            ParserRegistry.epyc(StringTable2.Lookup(-2076442353)), ParserRegistry.epyc(StringTable2.Lookup(-2076442157)), remainingInput,
            needToCreate, mayBecomeDefault);

        if (opdg.fbee() != 0)
            commandList.afsk(opdg);

        // The second group is never allowed to become default, whatever the caller passes in
        // mayBecomeDefault.
        PropertyBag5 optg = ParseGroup(ParserRegistry.epyc(StringTable2.Lookup(-2076438592)), ParserRegistry.epyc(StringTable2.Lookup(-2076438940)),
            ParserRegistry.epyc(StringTable2.Lookup(-2076442315)), ParserRegistry.epyc(StringTable2.Lookup(-2076442117)), remainingInput,
            needToCreate, false);

        if (optg.fbee() != 0)
            commandList.afsk(optg);

        PropertyBag5 opwd = ParseGroup(ParserRegistry.epyc(StringTable2.Lookup(-2076438551)), ParserRegistry.epyc(StringTable2.Lookup(-2076438909)),
            ParserRegistry.epyc(StringTable2.Lookup(-2076442285)), ParserRegistry.epyc(StringTable2.Lookup(-2076442141)), remainingInput,
            needToCreate, mayBecomeDefault);

        if (opwd.fbee() != 0)
            commandList.afsk(opwd);

        // Any argument that no group consumed makes the whole parse fail with null.
        return remainingInput.fbjo() != 0 ? null : commandList.afsl();
    }

    /// <summary>
    /// Returns at the first index where ps1 parses an item; ps2 to ps4 then see only the arguments
    /// ps1 reported as unparsed. If no index matches, each of the four parsers may add a default
    /// item through epna.
    /// </summary>
    private static PropertyBag5 ParseGroup(OperandParser ps1, OperandParser ps2, OperandParser ps3, OperandParser ps4, ArgumentList3 arguments, bool needToCreate, bool mayBecomeDefault)
    {
        RuleSink commandList = new RuleSink();

        int i = 0;
        while (i < arguments.fbjo())
        {
            PropertyItem2 op = ps1.zwq(arguments, i, needToCreate, mayBecomeDefault, out var numberOfUnparsedArguments);
            if (op == null)
            {
                // This number wasn't parsed. Move to the next one.
                ++i;
            }
            else
            {
                ArgumentList3 commandOptionsList = new ArgumentList3();
                // Each pass copies the argument at i and drops it from the input, so i keeps
                // pointing at the next one; e.g. a count of three moves the arguments at i, i+1
                // and i+2 into commandOptionsList.
                while (numberOfUnparsedArguments != 0)
                {
                    commandOptionsList.fbjo(arguments[i]);
                    arguments.fbjn(i);
                    --numberOfUnparsedArguments;
                }

                // This command has been parsed. Combine it with the subsequent commands.
                commandList.afsm(op);

                // All three followers parse the same option list, and their results are merged
                // after ps1's item into the group's bag.
                foreach (OperandParser ps in new OperandParser[] { ps2, ps3, ps4 })
                    commandList.afsk(ps.abgk(commandOptionsList, needToCreate, mayBecomeDefault));

                return commandList.afsl();
            }
        }

        // No commands have been parsed. Add any commands with default values if needed.
        foreach (OperandParser ps in new OperandParser[] { ps1, ps2, ps3, ps4 })
        {
            PropertyItem2 op = ps.epna(needToCreate);
            if (op != null)
                commandList.afsm(op);
        }

        return commandList.afsl();
    }

    protected override EvalResult akmb(PropertyBag5 convertedParameters)
    {
        return null;
    }

    /// <summary>
    /// Built on the first call and reused after that; only the first group's four columns are
    /// flagged true.
    /// </summary>
    protected override ColumnSpec[] aklz()
    {
        return columnSpecs ?? (columnSpecs = new[]
        {
            new ColumnSpec(StringTable2.Lookup(-2076438561), true),
            new ColumnSpec(StringTable2.Lookup(-2076438915), true),
            new ColumnSpec(StringTable2.Lookup(-2076442353), true),
            new ColumnSpec(StringTable2.Lookup(-2076442157), true),

            new ColumnSpec(StringTable2.Lookup(-2076438592), false),
            new ColumnSpec(StringTable2.Lookup(-2076438940), false),
            new ColumnSpec(StringTable2.Lookup(-2076442315), false),
            new ColumnSpec(StringTable2.Lookup(-2076442117), false),

            new ColumnSpec(StringTable2.Lookup(-2076438551), false),
            new ColumnSpec(StringTable2.Lookup(-2076438909), false),
            new ColumnSpec(StringTable2.Lookup(-2076442285), false),
            new ColumnSpec(StringTable2.Lookup(-2076442141), false)
        });
    }
}
