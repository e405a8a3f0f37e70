/*
 * Turns a stream of parsed plot tokens into plot objects, one command at a time. An instruction or
 * label opcode token starts a new object through CreatePlotObject. The object being built, held by
 * Current, is handed out only when the next such token or a terminator arrives. Argument tokens in
 * between are appended to the current object, while text tokens collect in a buffer that is
 * flushed as a text object. The buffer and the UTF-8 decoder keep state across calls, so tokens
 * must arrive in stream order.
 */
using System.Text;

internal sealed class StreamCommandReader : LazyFilterConverter
{
    
    /// <summary>
    /// Null while no text is being collected. The text cases create it when needed, and the flush
    /// cases set it back to null.
    /// </summary>
    private StringBuilder textBuffer;
    
    /// <summary>
    /// Keeps partial multi-byte sequences between binary text tokens.
    /// </summary>
    private readonly Decoder binaryDecoder = Encoding.UTF8.GetDecoder();
    
    private StringBuilder GetTextBuffer()
    {
        return textBuffer;
    }
    
    private void SetTextBuffer(StringBuilder value)
    {
        textBuffer = value;
    }
    
    /// <summary>
    /// Returns true only when result holds a finished object. Every other path returns false,
    /// meaning this token produced nothing to hand out.
    /// </summary>
    protected override bool TryConvert(DataChunk3 element, out PlotDocument result)
    {
        StyleNodeBase cmdInstr;
        RealToken unsOp;
        SingleByteValue ascii7;
        result = null;
        // Tokens of any other type are not commands and are skipped.
        cmdInstr = element as StyleNodeBase;
        if ((cmdInstr == null))
        {
            return false;
        }
        switch (cmdInstr.GetPropertyValue())
        {
            // Emits the object built so far and starts the next one. For example, the tokens
            // Instruction A, a numeric token, then Instruction B play out as follows: the first
            // returns false because nothing was open, the number is appended to A, and the third
            // returns true with A as the result and B as the current object.
            case BlendMode.Instruction:
                result = this.Current();
                this.SetCurrent(CreatePlotObject(cmdInstr));
                return (result != null);
            // Produces nothing and leaves both the current object and the text buffer as they are.
            case BlendMode.End:
                return false;
            case BlendMode.Terminator:
                // Emits the current object and clears it, so argument tokens after a terminator
                // are dropped until the next instruction.
                result = this.Current();
                this.SetCurrent(null);
                return (result != null);
            case BlendMode.UOP:
                // Arguments with no open object are dropped. This also happens when
                // CreatePlotObject returned null for the opcode.
                if ((this.Current() == null))
                {
                    return false;
                }
                unsOp = cmdInstr as RealToken;
                if ((unsOp == null))
                {
                    return false;
                }
                this.Current().AddObject(new NumericValue(unsOp.dywz()));
                return false;
            case BlendMode.ASCII7:
                // ASCII7 creates a buffer even when no object is open and before the type check.
                // It decodes its byte on its own rather than through binaryDecoder.
                if ((this.GetTextBuffer() == null))
                {
                    this.SetTextBuffer(new System.Text.StringBuilder());
                }
                ascii7 = cmdInstr as SingleByteValue;
                if ((ascii7 == null))
                {
                    return false;
                }
                this.GetTextBuffer().Append(System.Text.Encoding.UTF8.GetString(new byte[] { ascii7.ReadFirstByte() }));
                return false;
            case BlendMode.LabelTerminator:
                // Flushes the collected text into the current object. With no open object the
                // buffer is kept for a later flush.
                if ((this.Current() == null))
                {
                    return false;
                }
                if ((this.GetTextBuffer() == null))
                {
                    return false;
                }
                this.Current().AddObject(new PltTextPlotObject(this.GetTextBuffer().ToString()));
                this.SetTextBuffer(null);
                // The reset drops any unfinished multi-byte sequence so it cannot carry into the
                // next label.
                binaryDecoder.Reset();
                return false;
            // Handled like Instruction: the previous object is emitted and a new one is started.
            case BlendMode.LabelOpcode:
                result = this.Current();
                this.SetCurrent(CreatePlotObject(cmdInstr));
                return (result != null);
            case BlendMode.StartText:
                // Acts as a toggle. With no buffer it starts collecting; with a buffer it flushes
                // the text gathered so far as a text object and clears it.
                if ((this.Current() == null))
                {
                    return false;
                }
                if ((this.GetTextBuffer() == null))
                {
                    this.SetTextBuffer(new System.Text.StringBuilder());
                }
                else
                {
                    this.Current().AddObject(new PltTextPlotObject(this.GetTextBuffer().ToString()));
                    this.SetTextBuffer(null);
                    binaryDecoder.Reset();
                }
                return false;
            case BlendMode.Binary:
                if ((this.GetTextBuffer() == null))
                {
                    this.SetTextBuffer(new System.Text.StringBuilder());
                }
                cpv binaryValue = cmdInstr as cpv;
                if ((binaryValue == null))
                {
                    return false;
                }
                // Bytes go through a stateful decoder so multi-byte sequences join across tokens.
                byte[] binaryBytes = new byte[] { binaryValue.awdp() };
                // For a two-byte UTF-8 character, the first byte gives a count of 0, so nothing is
                // appended and the decoder keeps the byte. The second byte then yields the one
                // completed char.
                char[] binaryChars = new char[binaryDecoder.GetCharCount(binaryBytes, 0, 1)];
                int binaryCount = binaryDecoder.GetChars(binaryBytes, 0, 1, binaryChars, 0);
                this.GetTextBuffer().Append(binaryChars, 0, binaryCount);
                return false;
            // Character set, chord and link tokens each add their first byte to the current
            // object. Chord values are built with the extra true flag, and link values without it.
            case BlendMode.LabelCharacterSet:
                if ((this.Current() == null))
                {
                    return false;
                }
                BufferFirstByteReader characterSet = cmdInstr as BufferFirstByteReader;
                if ((characterSet == null))
                {
                    return false;
                }
                this.Current().AddObject(new ByteValueNode(characterSet.ReadFirstByte()));
                return false;
            case BlendMode.ChordArcByEndPointWithAngleRotation:
                if ((this.Current() == null))
                {
                    return false;
                }
                KindProvider2 chordValue = cmdInstr as KindProvider2;
                if ((chordValue == null))
                {
                    return false;
                }
                this.Current().AddObject(new ByteFlagValue(chordValue.GetFirstByte(), true));
                return false;
            case BlendMode.SolidDataLinkCharacter:
                if ((this.Current() == null))
                {
                    return false;
                }
                FirstByteReader linkValue = cmdInstr as FirstByteReader;
                if ((linkValue == null))
                {
                    return false;
                }
                this.Current().AddObject(new ByteFlagValue(linkValue.ReadFirstByte()));
                return false;
            // The separator's byte is stored as a value node, the same way as the character set
            // byte.
            case BlendMode.ArgumentSeparator:
                if ((this.Current() == null))
                {
                    return false;
                }
                TokenKindProvider separatorValue = cmdInstr as TokenKindProvider;
                if ((separatorValue == null))
                {
                    return false;
                }
                this.Current().AddObject(new ByteValueNode(separatorValue.ReadByte()));
                return false;
        }
        // Property values that have no case above fall through to here and produce nothing.
        return false;
    }
    
    /// <summary>
    /// Maps the token's operation code to a new plot object. A token that is not a ContextBlock,
    /// the Undefined code, or any code without a case gives null.
    /// </summary>
    private PlotDocument CreatePlotObject(StyleNodeBase cmdInstr)
    {
        ContextBlock cmdOp = cmdInstr as ContextBlock;
        if ((cmdOp == null))
        {
            return null;
        }
        // Each call creates a new instance, so no object is shared between commands.
        switch (cmdOp.GetContext())
        {
            case OperationCode.Undefined:
                return null;
            case OperationCode.At:
                return new PltPlotCommand5();
            case OperationCode.Si:
                return new PltPlotObjectProcessor();
            case OperationCode.Di:
                return new PositionCommand();
            case OperationCode.Pg:
                return new PltDisableCommand();
            case OperationCode.Ad:
                return new PltAreaColorHandler();
            case OperationCode.Ac:
                return new PlotPointReader2();
            case OperationCode.Aa:
                return new PltArcCommandHandler();
            case OperationCode.Ar:
                return new ArcParser();
            case OperationCode.Bp:
                return new BpPlotCommand();
            case OperationCode.Bz:
                return new BezierCommandHandler();
            case OperationCode.Br:
                return new BezierCommand();
            case OperationCode.Cf:
                return new PltCommandParser();
            case OperationCode.Cp:
                return new PlotOriginCommandHandler();
            case OperationCode.Sl:
                return new PltSingleValueCommand();
            case OperationCode.Ct:
                return new PltSingleValueItem();
            case OperationCode.Circle2:
                return new PlotCircleOrPointCommand();
            case OperationCode.Co:
                return new PltCommand();
            case OperationCode.Df:
                return new PltPlotItemParser2();
            case OperationCode.Dt:
                return new NullPlotCommand();
            case OperationCode.Dv:
                return new PltPenParser();
            case OperationCode.Dc:
                return new PltNullCommand2();
            case OperationCode.Dp:
                return new byu();
            case OperationCode.Dl:
                return new PltPlotDataOperation();
            case OperationCode.Ep:
                return new PltPlotResolver();
            case OperationCode.Ea:
                return new PltRectangleOperation();
            case OperationCode.Er:
                return new PltRectangleParser();
            case OperationCode.Ew:
                return new pej();
            case OperationCode.Ec:
                return new PltItemReader();
            case OperationCode.Es:
                return new PlotScaleHandler();
            case OperationCode.Fp:
                return new PlotComboBuilder();
            case OperationCode.Ra:
                return new PltRectangleHandler();
            case OperationCode.Rr:
                return new PltRectangleCommand();
            case OperationCode.Ft:
                return new PltRealCommandReader();
            case OperationCode.Wg:
                return new PltPlotParser();
            case OperationCode.Fr:
                return new FrPlotCommandHandler();
            case OperationCode.In:
                return new PltParsingChain();
            case OperationCode.Ip:
                return new PltDrawLineCommand();
            case OperationCode.Ir:
                return new PlotObjectHandler();
            case OperationCode.Iw:
                return new PlotCommandNoOp();
            case OperationCode.Lb:
                return new PltPlotCharsReader();
            case OperationCode.Lm:
                return new PltPenSelectHandler();
            case OperationCode.Lo:
                return new PltSelectPenCommand();
            case OperationCode.La:
                return new PltPlotDataParser();
            case OperationCode.Lt:
                return new PltLineTypeCommand();
            case OperationCode.Mt:
                return new PltNoOpCommand();
            case OperationCode.Mc:
                return new PltPlotObjectParser();
            case OperationCode.Mg:
                return new ytq();
            case OperationCode.Nr:
                return new PltPlotObjectReader();
            case OperationCode.Np:
                return new PlotPenSelect();
            case OperationCode.Od:
                return new PltEmptyObjectReader();
            case OperationCode.Oe:
                return new EmptyPltHandler();
            case OperationCode.Oh:
                return new PltEmptyPlotParser();
            case OperationCode.Oi:
                return new PltPlotItemParser3();
            case OperationCode.Op:
                return new PltNoOpCommand2();
            case OperationCode.Os:
                return new OsPltReader();
            case OperationCode.Pc:
                return new PltPlotInterpreter();
            case OperationCode.Pd:
                return new PltPlotItemReader();
            case OperationCode.Pu:
                return new PlotPointReader();
            case OperationCode.Pw:
                return new PltSetScaleCommand();
            case OperationCode.Pt:
                return new PltLineWidthCommand();
            case OperationCode.Wu:
                return new PenWidthCommand();
            case OperationCode.Pp:
                return new EmptyPlotItemParser();
            case OperationCode.Pa:
                return new PolylineParser();
            case OperationCode.Pr:
                return new PltCommandHandler();
            case OperationCode.Ps:
                return new PsPlotCommand();
            case OperationCode.Pm:
                return new PltPlotCommandHandler();
            case OperationCode.Pe:
                return new PlotReader();
            case OperationCode.Fi:
                return new CountParser();
            case OperationCode.Ql:
                return new EndPlotCommand();
            case OperationCode.Rf:
                return new PltIntegerCommandReader();
            case OperationCode.Rt:
                return new PltPlotItemBuilder();
            case OperationCode.Sr:
                return new PltPlotRenderer();
            case OperationCode.Dr:
                return new PltPlotHandler();
            case OperationCode.Rp:
                return new PltRasterOpHandler();
            case OperationCode.Ro:
                return new PltPenHandler();
            case OperationCode.Sb:
                return new PltPlotItemHandler();
            case OperationCode.Sc:
                return new LineTypeCommand();
            case OperationCode.Sv:
                return new PltNullPlotItemParser();
            case OperationCode.Fn:
                return new PltSelectPenHandler();
            case OperationCode.SetAbsolute:
                return new PlotStartCommand();
            case OperationCode.Sp:
                return new PlotSetupHandler();
            case OperationCode.Ss:
                return new PltPlotItemResolver();
            case OperationCode.Cr:
                return new PltPlotWindowReader();
            case OperationCode.St:
                return new PlotItemReader();
            case OperationCode.Sd:
                return new PltPenColorHandler();
            case OperationCode.Sm:
                return new PlotPropertiesCommand();
            case OperationCode.Tr:
                return new PltPlotStateReader();
            case OperationCode.Td:
                return new PlotCommandHandler();
            case OperationCode.Ul:
                return new PltPenSelectCommand();
            case OperationCode.Vs:
                return new EmptyPltParser();
            case OperationCode.EnterCommand:
                return new EnterCommandParser();
        }
        // A null leaves no object open, so the following arguments are dropped until the next
        // instruction token.
        return null;
    }
}
