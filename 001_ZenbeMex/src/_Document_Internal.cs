/*
 * Gathers unrelated internal helpers: a writer that emits a list of items, each with an index,
 * four integers and up to four visible borders; a 32-bit SHA-2 style hasher with a 28-byte digest;
 * a reader that sorts a two-field header into a kind code; a stack-based tracker that drives a
 * visitor through nested levels; and name/code tables for settings values. The hasher buffers 16
 * big-endian words, then compresses them when the block fills or when room is needed for the
 * length. The tracker keeps one state per open level and changes it only through visitor calls, so
 * level changes and runs must come in a consistent order. Warnings from the tracker and from
 * WarningReporter reach the document's callback only when one is set.
 */
using System;

internal static class NumberingWriter2
{
    internal static void WriteNumbering(RtfDocumentWriter4 d)
    {
        efy watermarks = d.GetDocument().fcxy();
        // With no items nothing is written at all, not even the opening calls, so the output never
        // holds an empty group.
        if (watermarks.baaa() == 0)
            return;
        Emitter writer = d.GetRtfWriter();
        // The opening cbsm/cbsl pair is matched by the cbss/cbsl pair after the loop, and each
        // item is bracketed by its own cbsl(...) and cbss/cbsl.
        writer.cbsm();
        writer.cbsl(StringTable2.Lookup(-2076639446));
        for (int
            i = 0;
            i < watermarks.baaa();
            i++)
        {
            ItemNode2 watermark = watermarks.baab(i);
            writer.cbsl(StringTable2.Lookup(-2076609913));
            // The position comes from azzz on the collection and is shifted by one, so the first
            // item is written as 1 rather than 0.
            writer.cbsk(StringTable2.Lookup(-2076631497), watermarks.azzz(watermark.cqdd()) + 1);
            writer.cbsk(StringTable2.Lookup(-2076631537), watermark.cqde());
            // Four integer properties are read by the fixed keys 1592 through 1595, and the cast
            // truncates each to int.
            writer.cbsk(StringTable2.Lookup(-2076803373), (int) watermark.cqdf().bvuh(1592));
            writer.cbsk(StringTable2.Lookup(-2076806867), (int) watermark.cqdf().bvuh(1593));
            writer.cbsk(StringTable2.Lookup(-2076634303), (int) watermark.cqdf().bvuh(1594));
            writer.cbsk(StringTable2.Lookup(-2076634251), (int) watermark.cqdf().bvuh(1595));
            // Borders are written in the order emml, emmm, emmn, emmo, and WriteBorder skips any
            // that are not visible.
            WriteBorder(d, StringTable2.Lookup(-2076634862), watermark.cqdf().emml());
            WriteBorder(d, StringTable2.Lookup(-2076631346), watermark.cqdf().emmm());
            WriteBorder(d, StringTable2.Lookup(-2076634837), watermark.cqdf().emmn());
            WriteBorder(d, StringTable2.Lookup(-2076631321), watermark.cqdf().emmo());
            writer.cbss();
            writer.cbsl();
        }

        writer.cbss();
        writer.cbsl();
    }

    private static void WriteBorder(RtfDocumentWriter4 d, string e, ZenbeMex.Border x)
    {
        // An invisible border emits neither its keyword nor its properties, so the keyword e is
        // always followed by the properties that dmlh writes.
        if (x.IsVisible)
        {
            d.GetRtfWriter().cbsk(e);
            BorderWriter.dmlh(d, x);
        }
    }
}


/// <summary>
/// Buffers message words in words[0..15], expands them to 64 per block and folds each block into
/// eight state words; only the first seven are emitted, which gives a 28-byte digest.
/// </summary>
internal sealed class Sha256Hasher : BlockDigestBase
{
    private uint state0;
    private uint state1;
    private uint state2;
    private uint state3;
    private uint state4;
    private uint state5;
    private uint state6;
    private uint state7;
    /// <summary>
    /// Count of words buffered in the current block, from 0 to 16; reaching 16 triggers
    /// ProcessBlock, which sets it back to 0.
    /// </summary>
    private int wordOffset;
    /// <summary>
    /// Holds 16 input words plus 48 schedule words that ProcessBlock fills.
    /// </summary>
    private uint[] words = new uint[64];
    /// <summary>
    /// One constant per round, indexed 0 to 63 by ProcessBlock.
    /// </summary>
    internal static readonly uint[] roundConstants = {
        1116352408U, 1899447441U, 3049323471U, 3921009573U, 961987163U, 1508970993U, 2453635748U, 2870763221U,
        3624381080U, 310598401U,
        607225278U, 1426881987U, 1925078388U, 2162078206U, 2614888103U, 3248222580U, 3835390401U, 4022224774U,
        264347078U, 604807628U,
        770255983U, 1249150122U, 1555081692U, 1996064986U, 2554220882U, 2821834349U, 2952996808U, 3210313671U,
        3336571891U, 3584528711U,
        113926993U, 338241895U, 666307205U, 773529912U, 1294757372U, 1396182291U, 1695183700U, 1986661051U, 2177026350U,
        2456956037U,
        2730485921U, 2820302411U, 3259730800U, 3345764771U, 3516065817U, 3600352804U, 4094571909U, 275423344U, 430227734U,
        506948616U,
        659060556U, 883997877U, 958139571U, 1322822218U, 1537002063U, 1747873779U, 1955562222U, 2024104815U, 2227730452U,
        2361852424U,
        2428436474U, 2756734187U, 3204031479U, 3329325298U
    };

    [System.Runtime.CompilerServices.SpecialName]
    public override string AlgorithmName() => StringTable2.Lookup(-2077972959);

    public override int DigestLength() => 28;

    internal override void ProcessWord(byte[] d, int e)
    {
        // Reads the four bytes at offset e as one big-endian word.
        words[wordOffset] = EndianBitConverter.ReadUInt32BigEndianAt(d, e);
        Sha256Hasher hasher;
        // Increments wordOffset; once 16 words are held, the block is compressed and the offset
        // returns to 0.
        int num = (hasher = this).wordOffset + 1;
        hasher.wordOffset = num;
        if (num != 16)
            return;
        ProcessBlock();
    }

    internal override void ProcessLength(long d)
    {
        // The length takes words 14 and 15, so a block that already holds 15 words has no room and
        // is compressed first, which leaves words 0..15 zeroed.
        if (wordOffset > 14)
            ProcessBlock();
        // The high 32 bits go in word 14 and the low 32 bits in word 15; for example, d =
        // 0x100000040 gives word 14 = 1 and word 15 = 0x40.
        words[14] = (uint) ((ulong) d >> 32);
        words[15] = (uint) d;
    }

    public override int WriteDigest(byte[] d, int e)
    {
        // dmlm() runs before the state is read. Seven state words are then written big-endian at
        // e, e+4 … e+24, filling 28 bytes, and state7 is never written. Reset afterwards lets the
        // same instance start a new message.
        dmlm();
        EndianBitConverter.WriteUInt32BigEndianAt(state0, d, e);
        EndianBitConverter.WriteUInt32BigEndianAt(state1, d, e + 4);
        EndianBitConverter.WriteUInt32BigEndianAt(state2, d, e + 8);
        EndianBitConverter.WriteUInt32BigEndianAt(state3, d, e + 12);
        EndianBitConverter.WriteUInt32BigEndianAt(state4, d, e + 16);
        EndianBitConverter.WriteUInt32BigEndianAt(state5, d, e + 20);
        EndianBitConverter.WriteUInt32BigEndianAt(state6, d, e + 24);
        Reset();
        return 28;
    }

    public override void Reset()
    {
        // base.Reset() runs first, then the eight state words, the offset and all 64 buffered
        // words are reinitialised.
        base.Reset();
        state0 = 3238371032U;
        state1 = 914150663U;
        state2 = 812702999U;
        state3 = 4144912697U;
        state4 = 4290775857U;
        state5 = 1750603025U;
        state6 = 1694076839U;
        state7 = 3204075428U;
        wordOffset = 0;
        Array.Clear(words, 0, words.Length);
    }

    internal override void ProcessBlock()
    {
        // Message schedule: each of words 16..63 mixes four earlier words; for example, word 16
        // uses words 14, 9, 1 and 0.
        for (int index = 16; index <= 63; ++index)
            words[index] = Sigma1(words[index - 2]) + words[index - 7] + Sigma0(words[index - 15]) + words[index - 16];
        // The rounds work on local copies, so the state fields change only after all 64 rounds.
        uint a = state0;
        uint b = state1;
        uint c = state2;
        uint d = state3;
        uint e = state4;
        uint f = state5;
        uint g = state6;
        uint h = state7;
        int index1 = 0;
        // Eight passes of eight unrolled rounds give 64 rounds, and index1 runs from 0 to 63.
        // Instead of shifting a..h after every round, the variables swap roles, so they are back
        // in their starting roles after every eighth round.
        for (int index2 = 0; index2 < 8; ++index2)
        {
            h += Sum1(e) + Ch(e, f, g) + roundConstants[index1] + words[index1];
            d += h;
            h += Sum0(a) + Maj(a, b, c);
            ++index1;
            g += Sum1(d) + Ch(d, e, f) + roundConstants[index1] + words[index1];
            c += g;
            g += Sum0(h) + Maj(h, a, b);
            ++index1;
            f += Sum1(c) + Ch(c, d, e) + roundConstants[index1] + words[index1];
            b += f;
            f += Sum0(g) + Maj(g, h, a);
            ++index1;
            e += Sum1(b) + Ch(b, c, d) + roundConstants[index1] + words[index1];
            a += e;
            e += Sum0(f) + Maj(f, g, h);
            ++index1;
            d += Sum1(a) + Ch(a, b, c) + roundConstants[index1] + words[index1];
            h += d;
            d += Sum0(e) + Maj(e, f, g);
            ++index1;
            c += Sum1(h) + Ch(h, a, b) + roundConstants[index1] + words[index1];
            g += c;
            c += Sum0(d) + Maj(d, e, f);
            ++index1;
            b += Sum1(g) + Ch(g, h, a) + roundConstants[index1] + words[index1];
            f += b;
            b += Sum0(c) + Maj(c, d, e);
            ++index1;
            a += Sum1(f) + Ch(f, g, h) + roundConstants[index1] + words[index1];
            e += a;
            a += Sum0(b) + Maj(b, c, d);
            ++index1;
        }

        // Each state word adds its working variable and relies on uint wraparound modulo 2^32.
        state0 = state0 + a;
        state1 = state1 + b;
        state2 = state2 + c;
        state3 = state3 + d;
        state4 = state4 + e;
        state5 = state5 + f;
        state6 = state6 + g;
        state7 = state7 + h;
        wordOffset = 0;
        // Only words 0..15 are cleared, because the next schedule loop rewrites words 16..63
        // before they are read.
        Array.Clear(words, 0, 16);
    }

    /// <summary>
    /// Takes each bit from e where d has a 1 and from x where d has a 0.
    /// </summary>
    private static uint Ch(uint d, uint e, uint x) => d & e ^ ~d & x;

    /// <summary>
    /// Sets a bit when at least two of the three inputs have it set.
    /// </summary>
    private static uint Maj(uint d, uint e, uint x) => d & e ^ d & x ^ e & x;

    /// <summary>
    /// Sum0 and Sum1 XOR three right rotations, by 2, 13, 22 and by 6, 11, 25. Sigma0 and Sigma1
    /// XOR two rotations with a plain shift of 3 or 10, and only the schedule uses them.
    /// </summary>
    private static uint Sum0(uint d) => (d >> 2 | (d << 30)) ^ (d >> 13 | (d << 19)) ^ (d >> 22 | (d << 10));

    private static uint Sum1(uint d) => (d >> 6 | (d << 26)) ^ (d >> 11 | (d << 21)) ^ (d >> 25 | (d << 7));

    private static uint Sigma0(uint d) => (d >> 7 | (d << 25)) ^ (d >> 18 | (d << 14)) ^ d >> 3;

    private static uint Sigma1(uint d) => (d >> 17 | (d << 15)) ^ (d >> 19 | (d << 13)) ^ d >> 10;

    /// <summary>
    /// Returns an independent hasher built by the copy constructor, which copies the state and the
    /// whole word buffer.
    /// </summary>
    public override INodeCloner Copy() => new Sha256Hasher(this);

    public override void CopyFrom(INodeCloner d)
    {
        // The cast throws InvalidCastException when d is not a Sha256Hasher.
        Sha256Hasher e = (Sha256Hasher) d;
        CopyState(e);
    }

    public Sha256Hasher()
    {
        Reset();
    }

    public Sha256Hasher(Sha256Hasher d)
        : base(d)
    {
        CopyState(d);
    }

    private void CopyState(Sha256Hasher d)
    {
        // dmlm(d) is called first. The eight state words, all 64 buffered words and the offset are
        // then copied, so the copy carries on mid-block exactly where d stood.
        dmlm(d);
        state0 = d.state0;
        state1 = d.state1;
        state2 = d.state2;
        state3 = d.state3;
        state4 = d.state4;
        state5 = d.state5;
        state6 = d.state6;
        state7 = d.state7;
        Array.Copy(d.words, 0, words, 0, d.words.Length);
        wordOffset = d.wordOffset;
    }
}


/// <summary>
/// Collects two string fields from a JsonReader and maps them to a DecodedValue kind.
/// </summary>
internal sealed class HeaderParser
{
    private string firstValue;
    private string secondValue;

    public HeaderParser()
    {
    }

    internal static HeaderParser Read(JsonReader d)
    {
        HeaderParser parser = new HeaderParser();
        // Keys are read until ReadString returns null. A key that appears twice keeps its later
        // value.
        for (string str = d.ReadString(); str != null; str = d.ReadString())
        {
            // The first value passes through JsonReader.ekcg before it is stored, while the second
            // is stored as read.
            if (str == StringTable2.Lookup(-2076752257))
                parser.SetFirstValue(JsonReader.ekcg(d.ReadStringField()));
            else if (str == StringTable2.Lookup(-2076907344))
                parser.SetSecondValue(d.ReadStringField());
            else
            {
                // An unrecognised key ends parsing, and Rewind lets the caller read that key
                // again; the fields gathered so far are kept.
                d.Rewind();
                return parser;
            }
        }

        return parser;
    }

    internal DecodedValue GetKind()
    {
        // Tests run in a fixed order and the first match wins, so reordering them can change
        // results. Prefix tests ignore case under the invariant culture and exact tests compare
        // ordinally. Kind 4 also needs the second value to equal a fixed string case-sensitively.
        if (FirstValue() != null)
        {
            if (FirstValue().StartsWith(StringTable2.Lookup(-2076752279), StringComparison.InvariantCultureIgnoreCase))
                return (DecodedValue) 1;
            if (FirstValue().Equals(StringTable2.Lookup(-2076752233), StringComparison.OrdinalIgnoreCase))
                return (DecodedValue) 2;
            if (FirstValue().StartsWith(StringTable2.Lookup(-2076752200), StringComparison.InvariantCultureIgnoreCase))
                return (DecodedValue) 3;
            if (FirstValue().StartsWith(StringTable2.Lookup(-2076752217), StringComparison.InvariantCultureIgnoreCase) &&
                SecondValue() == StringTable2.Lookup(-2076752174))
                return (DecodedValue) 4;
            if (FirstValue().StartsWith(StringTable2.Lookup(-2076752188), StringComparison.InvariantCultureIgnoreCase))
                return (DecodedValue) 6;
            if (FirstValue().Equals(StringTable2.Lookup(-2076752148), StringComparison.OrdinalIgnoreCase))
                return (DecodedValue) 5;
        }

        // A null first value, or one that passes none of the tests, yields the code 52428.
        return (DecodedValue) 52428;
    }

    internal string FirstValue() => firstValue;

    private void SetFirstValue(string d) => firstValue = d;

    internal string SecondValue() => secondValue;

    private void SetSecondValue(string d) => secondValue = d;
}


/// <summary>
/// Keeps one TableState per open level on a stack. EnterTable moves the innermost level from 1 to
/// 2, LeaveTable from 2 to 3, EnterRow from 3 to 2, and StartItem sets 1 after calling adwh.
/// </summary>
internal sealed class ListNestingTracker
{
    private readonly INodeVisitor visitor;
    /// <summary>
    /// Count of levels opened by EnterSection and not yet closed; it rises and falls together with
    /// the stack depth.
    /// </summary>
    private int level;
    private readonly IntList states = new IntList();

    internal ListNestingTracker(INodeVisitor d)
    {
        visitor = d;
    }

    internal TableState CurrentState()
    {
        // An empty stack reads as state 0, which BeginRow treats as nothing to do.
        if (states.dkxj() > 0)
            return (TableState) states[states.dkxj() - 1];
        return (TableState) 0;
    }

    internal void SetCurrentState(TableState d)
    {
        // Overwrites the innermost level's state, so at least one level must be on the stack.
        states[states.dkxj() - 1] = (int) d;
    }

    internal void AdjustLevel(ListState d)
    {
        // A requested depth d.aluv above the current level opens levels and one below closes a
        // level; at equal depth the level stays and the current entry may be closed.
        if (d.aluv > level)
        {
            OpenLevels(d);
        }
        else
        {
            if (d.aluv < level)
            {
                CloseLevel(d);
            }
            else
            {
                // At equal depth, level 0 or a d for which alux() holds leaves the state
                // untouched; otherwise CloseCurrent closes the current entry.
                if (d.aluv <= 0 || d.alux())
                    return;
                CloseCurrent();
            }
        }
    }

    internal void HandleRun(ListState d, TableProperties e, char x)
    {
        if (d.alux())
            StartItem(e);
        else if (x == 7 || d.aluu)
            BeginRow();
    }

    private void OpenLevels(ListState d)
    {
        // The current entry at the outer level is closed before any deeper level opens.
        if (level > 0)
            CloseCurrent();
        // Each new level is pushed as 1 and passed straight through CloseCurrent, which calls
        // EnterTable then LeaveTable and leaves it at 3. For example, going from level 0 to 2
        // makes two EnterSection calls and leaves both levels at 3.
        while (level < d.aluv)
        {
            visitor.EnterSection();
            PushState((TableState) 1);
            CloseCurrent();
            ++level;
        }
    }

    private void CloseLevel(ListState d)
    {
        // A call closes at most one level. When the innermost level is at 3, or at 2 after being
        // moved to 3, the level stays open: a warning is raised and d.aluv is reset to the current
        // level so the caller's depth matches the tracker.
        if (CurrentState() == (TableState) 3)
        {
            Warn(StringTable2.Lookup(-2076354054));
            d.aluv = level;
        }
        else
        {
            if (CurrentState() == (TableState) 2)
            {
                Warn(StringTable2.Lookup(-2076354054));
                CloseCurrent();
                d.aluv = level;
            }
            else
            {
                // Dropping more than one level at once only warns here, and the level still falls
                // by exactly one.
                if (d.aluv + 1 != level)
                    Warn(StringTable2.Lookup(-2076354542));
                // Any state other than 1, including 0 from an empty stack, throws before
                // LeaveSection is called.
                if (CurrentState() != (TableState) 1)
                    throw new InvalidOperationException(StringTable2.Lookup(-2076354528));
                visitor.LeaveSection();
                PopState();
                --level;
            }
        }
    }

    private void StartItem(TableProperties d)
    {
        // A level at 3 first begins a row and moves to 2. A level already at 1 only warns, and
        // adwh is not called.
        if (CurrentState() == (TableState) 3)
            BeginRow();
        if (CurrentState() == (TableState) 1)
        {
            Warn(StringTable2.Lookup(-2076354437));
        }
        else
        {
            visitor.adwh(d);
            SetCurrentState((TableState) 1);
        }
    }

    private void BeginRow()
    {
        // With no open level a row is ignored; any state other than 3 throws, so a row can begin
        // only after the current entry has been closed.
        if (CurrentState() == (TableState) 0)
            return;
        if (CurrentState() != (TableState) 3)
            throw new InvalidOperationException(StringTable2.Lookup(-2076354403));
        visitor.EnterRow();
        SetCurrentState((TableState) 2);
    }

    private void CloseCurrent()
    {
        // A level at 1 goes through EnterTable to 2 and falls through. A level at 2, whether just
        // set or already there, gets LeaveTable and ends at 3, while states 3 and 0 are left
        // unchanged.
        if (CurrentState() == (TableState) 1)
        {
            visitor.EnterTable();
            SetCurrentState((TableState) 2);
        }

        if (CurrentState() != (TableState) 2)
            return;
        visitor.LeaveTable();
        SetCurrentState((TableState) 3);
    }

    private void PushState(TableState d) => states.dkxd((int) d);

    /// <summary>
    /// Removes the top entry by its index.
    /// </summary>
    private void PopState() => states.dkxc(states.dkxj() - 1);

    private void Warn(string d) => visitor.RaiseWarning(ZenbeMex.WarningType.UnexpectedContent, d);
}


internal sealed class ScopedNodeVisitor : CompositeNode5
{
    public ScopedNodeVisitor()
    {
    }

    /// <summary>
    /// ahpv is called before base.Accept and ahpw after it, so the visitor's two calls bracket
    /// everything base.Accept does.
    /// </summary>
    public override void Accept(NodeVisitor2 d)
    {
        d.ahpv(this);
        base.Accept(d);
        d.ahpw(this);
    }
}


internal sealed class TrigHelper : IBinaryFunction
{
    public TrigHelper()
    {
    }

    /// <summary>
    /// e is converted by UnitConverter.dprv before Math.Tan, which takes radians; for example, a
    /// converted angle of π/4 gives d times 1, about d.
    /// </summary>
    public double Apply(double d, double e)
    {
        e = UnitConverter.dprv(e);
        return d * Math.Tan(e);
    }
}

internal abstract class AbstractHelper
{
    protected AbstractHelper()
    {
    }
}


/// <summary>
/// Static name/code tables map settings strings to enum codes in both directions; each Parse method
/// passes a fallback code and each Format method a fallback name.
/// </summary>
internal sealed class SettingsValueMaps
{
    private static readonly NameCodeTable protectionTypes;
    private static readonly NameCodeTable justificationModes;
    private static readonly NameCodeTable zoomTypes;
    private static readonly NameCodeTable displayUnits;
    private static readonly NameCodeTable cpcValues;
    private static readonly NameCodeTable styleValues;
    private static readonly NameCodeTable hyphenationKinds;
    private static readonly NameCodeTable mathAlignments;
    private static readonly NameCodeTable editorTypes;
    private static readonly NameCodeTable boundaryKinds;

    /// <summary>
    /// Every table is built once before first use. The same lookup key is registered in zoomTypes
    /// as 0, in protectionTypes as -1 and in editorTypes as 6.
    /// </summary>
    static SettingsValueMaps()
    {
        protectionTypes = new NameCodeTable();
        justificationModes = new NameCodeTable();
        zoomTypes = new NameCodeTable();
        displayUnits = new NameCodeTable();
        cpcValues = new NameCodeTable();
        styleValues = new NameCodeTable();
        hyphenationKinds = new NameCodeTable();
        mathAlignments = new NameCodeTable();
        editorTypes = new NameCodeTable();
        boundaryKinds = new NameCodeTable();
        zoomTypes.Add(StringTable2.Lookup(-2076936680), 0);
        zoomTypes.Add(StringTable2.Lookup(-2076994047), 1);
        zoomTypes.Add(StringTable2.Lookup(-2076993998), 2);
        zoomTypes.Add(StringTable2.Lookup(-2076994004), 3);
        displayUnits.Add(StringTable2.Lookup(-2076993954), 1);
        displayUnits.Add(StringTable2.Lookup(-2076993975), 2);
        justificationModes.Add(StringTable2.Lookup(-2076993979), 1);
        justificationModes.Add(StringTable2.Lookup(-2076993949), 2);
        justificationModes.Add(StringTable2.Lookup(-2076993862), 0);
        protectionTypes.Add(StringTable2.Lookup(-2076993874), 0);
        protectionTypes.Add(StringTable2.Lookup(-2076993839), 1);
        protectionTypes.Add(StringTable2.Lookup(-2076993854), 2);
        protectionTypes.Add(StringTable2.Lookup(-2076993794), 3);
        protectionTypes.Add(StringTable2.Lookup(-2076936680), -1);
        cpcValues.Add(StringTable2.Lookup(-2076993809), 1);
        cpcValues.Add(StringTable2.Lookup(-2076997358), 2);
        cpcValues.Add(StringTable2.Lookup(-2076997371), 3);
        cpcValues.Add(StringTable2.Lookup(-2076997336), 4);
        styleValues.Add(StringTable2.Lookup(-2076997293), 4);
        styleValues.Add(StringTable2.Lookup(-2076873786), 3);
        styleValues.Add(StringTable2.Lookup(-2076914704), 0);
        styleValues.Add(StringTable2.Lookup(-2076997299), 1);
        styleValues.Add(StringTable2.Lookup(-2076907344), 5);
        styleValues.Add(StringTable2.Lookup(-2076997250), 2);
        hyphenationKinds.Add(StringTable2.Lookup(-2076997272), 1);
        hyphenationKinds.Add(StringTable2.Lookup(-2076997276), 0);
        hyphenationKinds.Add(StringTable2.Lookup(-2076718036), 2);
        mathAlignments.Add(StringTable2.Lookup(-2076792603), 1);
        mathAlignments.Add(StringTable2.Lookup(-2076997225), 2);
        mathAlignments.Add(StringTable2.Lookup(-2076997234), 0);
        editorTypes.Add(string.Empty, 0);
        editorTypes.Add(StringTable2.Lookup(-2076997243), 1);
        editorTypes.Add(StringTable2.Lookup(-2076997208), 2);
        editorTypes.Add(StringTable2.Lookup(-2076997155), 3);
        editorTypes.Add(StringTable2.Lookup(-2076997169), 4);
        editorTypes.Add(StringTable2.Lookup(-2076997127), 5);
        editorTypes.Add(StringTable2.Lookup(-2076936680), 6);
        editorTypes.Add(StringTable2.Lookup(-2076997142), 7);
        boundaryKinds.Add(StringTable2.Lookup(-2076726080), 0);
        boundaryKinds.Add(StringTable2.Lookup(-2076997147), 1);
        boundaryKinds.Add(string.Empty, 2);
    }

    public SettingsValueMaps()
    {
    }

    internal static ZenbeMex.ProtectionType ParseProtectionType(string d)
    {
        // Unregistered names fall back to -1, the code of the last entry added.
        // FormatProtectionType falls back to that entry's name, so unknown values format as it.
        return (ZenbeMex.ProtectionType) protectionTypes.GetCodeOr(d, -1);
    }

    internal static string FormatProtectionType(ZenbeMex.ProtectionType d)
    {
        return (string) protectionTypes.GetNameOr((int) d, StringTable2.Lookup(-2076936680));
    }

    internal static ZenbeMex.Settings.JustificationMode ParseJustification(string d)
    {
        return (ZenbeMex.Settings.JustificationMode) justificationModes.GetCodeOr(d, 0);
    }

    internal static string FormatJustification(ZenbeMex.Settings.JustificationMode d)
    {
        return (string) justificationModes.GetNameOr((int) d, StringTable2.Lookup(-2076997614));
    }

    internal static PageNumberAlignment ParseFlag(string d)
    {
        // Only one string parses as 1 and every other string gives 0, which FormatFlag writes as
        // an empty string.
        if (d == StringTable2.Lookup(-2076997625))
            return (PageNumberAlignment) 1;
        return (PageNumberAlignment) 0;
    }

    internal static string FormatFlag(PageNumberAlignment d)
    {
        if (d == (PageNumberAlignment) 1)
            return StringTable2.Lookup(-2076997625);
        return string.Empty;
    }

    internal static ZenbeMex.Settings.ViewType ParseViewType(string d)
    {
        // Two different strings both parse to Outline, but FormatViewType writes only the second.
        // Any unmatched string gives PageLayout.
        if (d == StringTable2.Lookup(-2076939930))
            return ZenbeMex.Settings.ViewType.Normal;
        if (d == StringTable2.Lookup(-2076936633))
            return ZenbeMex.Settings.ViewType.PageLayout;
        if (d == StringTable2.Lookup(-2076997581))
            return ZenbeMex.Settings.ViewType.Outline;
        if (d == StringTable2.Lookup(-2076997587))
            return ZenbeMex.Settings.ViewType.Outline;
        if (d == StringTable2.Lookup(-2076997549))
            return ZenbeMex.Settings.ViewType.Web;
        return ZenbeMex.Settings.ViewType.PageLayout;
    }

    internal static string FormatViewType(ZenbeMex.Settings.ViewType d)
    {
        // PageLayout, like any value without a case, formats as an empty string.
        switch (d)
        {
            case ZenbeMex.Settings.ViewType.Normal:
                return StringTable2.Lookup(-2076939930);

            case ZenbeMex.Settings.ViewType.Outline:
                return StringTable2.Lookup(-2076997587);

            case ZenbeMex.Settings.ViewType.Web:
                return StringTable2.Lookup(-2076997549);

            default:
                return string.Empty;
        }
    }

    internal static ListKind2 ParseStyleValue(string d, ParseState3 e)
    {
        // A leading digit marks a numeric code, converted through NumberFormatter3.dxgs and
        // WordEnumMappings, and e.evfu() is called only for names. An empty d throws
        // IndexOutOfRangeException at d[0].
        if (char.IsDigit(d[0]))
            return WordEnumMappings.MapIntToListKind(NumberFormatter3.dxgs(d));
        e.evfu();
        // Unknown names give 2, the code registered under the same key that FormatStyleValue
        // passes as its fallback name.
        return (ListKind2) styleValues.GetCodeOr(d, 2);
    }

    internal static string FormatStyleValue(ListKind2 d)
    {
        return (string) styleValues.GetNameOr((int) d, StringTable2.Lookup(-2076997250));
    }

    internal static ZenbeMex.Settings.ZoomType ParseZoomType(string d)
    {
        return (ZenbeMex.Settings.ZoomType) zoomTypes.GetCodeOr(d, 0);
    }

    internal static string FormatZoomType(ZenbeMex.Settings.ZoomType d)
    {
        return (string) zoomTypes.GetNameOr((int) d, StringTable2.Lookup(-2076936680));
    }

    internal static DisplayUnit ParseRct(string d)
    {
        // Unknown names parse to 0, which has no entry in displayUnits, so FormatRct turns 0 back
        // into an empty string.
        return (DisplayUnit) displayUnits.GetCodeOr(d, 0);
    }

    internal static string FormatRct(DisplayUnit d)
    {
        return (string) displayUnits.GetNameOr((int) d, string.Empty);
    }

    internal static cpc ParseCpc(string d)
    {
        return (cpc) cpcValues.GetCodeOr(d, 0);
    }

    internal static string FormatCpc(cpc d)
    {
        return (string) cpcValues.GetNameOr((int) d, string.Empty);
    }

    internal static HyphenationKind ParseGlq(string d)
    {
        return (HyphenationKind) hyphenationKinds.GetCodeOr(d, 0);
    }

    internal static string FormatGlq(HyphenationKind d)
    {
        return (string) hyphenationKinds.GetNameOr((int) d, string.Empty);
    }

    internal static MathAlignment ParseJxo(string d)
    {
        return (MathAlignment) mathAlignments.GetCodeOr(d, 0);
    }

    internal static string FormatJxo(MathAlignment d)
    {
        return (string) mathAlignments.GetNameOr((int) d, string.Empty);
    }

    internal static ZenbeMex.EditorType ParseEditorType(string d)
    {
        // The empty string is registered as 0, and 0 is also the fallback, so unknown names parse
        // the same as an empty one.
        return (ZenbeMex.EditorType) editorTypes.GetCodeOr(d, 0);
    }

    internal static string FormatEditorType(ZenbeMex.EditorType d)
    {
        return (string) editorTypes.GetNameOr((int) d, string.Empty);
    }

    internal static BoundaryKind ParseUwd(string d)
    {
        // Code 2 is registered under string.Empty and is also the fallback, so unknown names and
        // the empty string both give 2.
        return (BoundaryKind) boundaryKinds.GetCodeOr(d, 2);
    }

    internal static string FormatUwd(BoundaryKind d)
    {
        return (string) boundaryKinds.GetNameOr((int) d, string.Empty);
    }
}


internal sealed class ReservedPlaceholder
{
    public ReservedPlaceholder()
    {
    }
}

internal abstract class WarningReporter
{
    private readonly ZenbeMex.Document document;

    protected WarningReporter(ZenbeMex.Document d)
    {
        document = d;
    }

    /// <summary>
    /// With no callback on the document the warning is dropped. Otherwise it is wrapped with its
    /// type, the subclass's source from GetWarningSource and the message.
    /// </summary>
    internal void RaiseWarning(ZenbeMex.WarningType d, string e)
    {
        if (document.WarningCallback == null)
            return;
        document.WarningCallback.Warning(new ZenbeMex.WarningInfo(d, GetWarningSource(), e));
    }

    protected abstract ZenbeMex.WarningSource GetWarningSource();
}
