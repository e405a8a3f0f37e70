/// <summary>
/// Holds eight required big-number parts and converts between them and a nine-element sequence
/// whose leading version element must be 0. Values come either from the public constructor or from
/// parsing an object or source stream through the private constructor. ToPackage writes the same
/// layout back, with a zero version first and the parts in the order the parser reads them.
/// </summary>
internal sealed class EightPartSet : NodeBase2 {
    private readonly BigNumber firstPart;
    private readonly BigNumber secondPart;
    private readonly BigNumber thirdPart;
    private readonly BigNumber fourthPart;
    private readonly BigNumber fifthPart;
    private readonly BigNumber sixthPart;
    private readonly BigNumber seventhPart;
    private readonly BigNumber eighthPart;
    /// <summary>
    /// Each part is required, and a null argument throws ArgumentNullException naming it through
    /// the string table, so construction stops at the first null.
    /// </summary>
    public EightPartSet(BigNumber firstPart, BigNumber secondPart, BigNumber thirdPart, BigNumber fourthPart, BigNumber fifthPart, BigNumber sixthPart, BigNumber seventhPart, BigNumber eighthPart) {
        this.firstPart = firstPart ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077944094));
        this.secondPart = secondPart ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077947617));
        this.thirdPart = thirdPart ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077947628));
        this.fourthPart = fourthPart ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077947647));
        this.fifthPart = fifthPart ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077947586));
        this.sixthPart = sixthPart ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077947605));
        this.seventhPart = seventhPart ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077947616));
        this.eighthPart = eighthPart ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077947555));
    }
    private EightPartSet(ArgumentList stream) {
        int size = stream.Count;
        // Exactly nine elements are accepted, and the message appends the actual count, so a
        // sequence of eight fails with 8 attached.
        if (size != 9) {
            throw new System.ArgumentException(StringTable2.Lookup(-2077907819) + size, StringTable2.Lookup(-2077947574));
        }
        HeaderBlock version = HeaderBlock.FromObject(stream[0]);
        firstPart = HeaderBlock.FromObject(stream[1]).GetValue();
        secondPart = HeaderBlock.FromObject(stream[2]).GetValue();
        thirdPart = HeaderBlock.FromObject(stream[3]).GetValue();
        fourthPart = HeaderBlock.FromObject(stream[4]).GetValue();
        fifthPart = HeaderBlock.FromObject(stream[5]).GetValue();
        sixthPart = HeaderBlock.FromObject(stream[6]).GetValue();
        seventhPart = HeaderBlock.FromObject(stream[7]).GetValue();
        eighthPart = HeaderBlock.FromObject(stream[8]).GetValue();
        // The version is checked only after all eight parts are read, so a malformed part element
        // fails in its own conversion before a wrong version is reported.
        if (!version.HasValue(0)) {
            throw new System.ArgumentException(StringTable2.Lookup(-2077947577));
        }
    }
    /// <summary>
    /// Null yields null, an existing instance is returned as is, and anything else is wrapped as an
    /// argument list and parsed.
    /// </summary>
    public static EightPartSet FromObject(object obj) {
        if (obj == null) {
            return null;
        }

        if (obj is EightPartSet tag) {
            return tag;
        }

        return new EightPartSet(ArgumentList.GetInstance(obj));
    }
    /// <summary>
    /// Both source-stream factories feed the same nine-element parse and differ only in which
    /// ArgumentList accessor reads the stream with the explicit flag.
    /// </summary>
    public static EightPartSet FromSource(SourceStream obj, bool isExplicit) {
        return new EightPartSet(ArgumentList.GetInstance(obj, isExplicit));
    }
    public static EightPartSet FromSourceAlt(SourceStream set, bool isExplicit) {
        return new EightPartSet(ArgumentList.GetTagged(set, isExplicit));
    }
    public BigNumber GetFirstPart() {
        return firstPart;
    }
    public BigNumber GetSecondPart() {
        return secondPart;
    }
    public BigNumber GetThirdPart() {
        return thirdPart;
    }
    public BigNumber GetFourthPart() {
        return fourthPart;
    }
    public BigNumber GetFifthPart() {
        return fifthPart;
    }
    public BigNumber GetSixthPart() {
        return sixthPart;
    }
    public BigNumber GetSeventhPart() {
        return seventhPart;
    }
    public BigNumber GetEighthPart() {
        return eighthPart;
    }
    /// <summary>
    /// Element order matches the parser: version zero first, then the parts from first to eighth.
    /// </summary>
    public override AsnObject ToPackage() {
        return new ValueCollection2(new NodeBase2[] {
            HeaderBlock.Zero,
            new HeaderBlock(firstPart),
            new HeaderBlock(secondPart),
            new HeaderBlock(thirdPart),
            new HeaderBlock(fourthPart),
            new HeaderBlock(fifthPart),
            new HeaderBlock(sixthPart),
            new HeaderBlock(seventhPart),
            new HeaderBlock(eighthPart)
        });
    }
}
