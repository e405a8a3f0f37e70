/*
 * A pattern-matching reader that sets up one terminator, seven prefixes and three child parsers
 * for numbers, ASCII strings and blocks. What the children report is gathered into a shared
 * context and stack. Each prefix found marks the context owner as Extended or Standard, and each
 * advanced match is recorded in a list. Child notifications update the context before they pass on
 * to the base class. ResetState creates the stack, context and list that these steps use; the
 * constructor does not.
 */
using System.Collections;
using System.Runtime.CompilerServices;
using System.Text;

internal sealed class StateAwareReader : SafeInvoker, IStackHolder {
    private LeaderContext state;
    private ArrayList visited;
    private Stack stack;

    public StateAwareReader(BufferSettings a, SafeInvoker b) : base(a, b) {
        this.terminators = new byte[1][] {
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923436225))
        };
        this.prefixes = new byte[7][] {
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923711973)),
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923711518)),
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923711511)),
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923711489)),
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923711547)),
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923711542)),
            Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923437974))
        };
        this.SetChildren(new PatternNode[3] {
            new ParsedNumberRecord(this, a.GetPayload()),
            new AsciiStringReader2(this, a.GetPayload()),
            new BlockDecoder(a, this)
        });
    }

    [SpecialName]
    public Stack GetStack() {
        return this.stack;
    }

    [SpecialName]
    public void SetStack(Stack a) {
        this.stack = a;
    }

    public LeaderContext GetState() {
        return this.state;
    }

    public void SetState(LeaderContext a) {
        this.state = a;
    }

    /// <summary>
    /// This replaces the objects rather than clearing them, so a stack or context handed out
    /// earlier by GetStack or GetState keeps its old contents.
    /// </summary>
    public override void ResetState() {
        this.stack = new Stack();
        this.state = new LeaderContext();
        this.visited = new ArrayList();
        base.ResetState();
    }

    protected override byte[] FindPrefix(int a, out int b) {
        byte[] bb = base.FindPrefix(a, out b);
        if (bb != null) {
            // These four strings come from the same resource ids as the first four prefixes, so
            // those four prefixes mark the owner Extended and the other three mark it Standard. A
            // null result leaves the owner unchanged.
            if (ByteTextHelper.IsSequenceMatch(bb, Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923711973))) || ByteTextHelper.IsSequenceMatch(bb, Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923711518))) || ByteTextHelper.IsSequenceMatch(bb, Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923711511))) || ByteTextHelper.IsSequenceMatch(bb, Encoding.ASCII.GetBytes(ResourceStrings2.GetString(-923711489))))
                this.state.SetOwner(OwnerObject.Extended);
            else
                this.state.SetOwner(OwnerObject.Standard);
        }
        return bb;
    }

    protected override void AdvanceIndex(int a) {
        this.visited.Add(this.matches[a]);
        base.AdvanceIndex(a);
    }

    public override void Notify(object a) {
        ParsedNumberRecord record;
        BlockDecoder decoder;
        AsciiStringReader2 reader;
        switch (a) {
        case ParsedNumberRecord _:
            record = a as ParsedNumberRecord;
            // int.MinValue serves as the unset marker, so only the first number after a reset
            // becomes the context id. Every number is still pushed onto the stack.
            if (this.state.GetContextId() == int.MinValue)
                this.state.SetContextId((int)record.GetValue());
            this.GetStack().Push((object)record.GetValue());
            break;
        case BlockDecoder _:
            decoder = a as BlockDecoder;
            // Block data and string text both overwrite the same context data, so the one reported
            // last wins.
            this.state.SetContextData(decoder.GetDecodedData());
            break;
        case AsciiStringReader2 _:
            reader = a as AsciiStringReader2;
            this.state.SetContextData(Encoding.ASCII.GetBytes(reader.GetText()));
            break;
        }
        base.Notify(a);
    }
}
