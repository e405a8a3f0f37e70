/// <summary>
/// Receives entry names through SetName and, for each recognised name, reads that entry's operands
/// from the underlying reader and stores them into the CodecOptions given to the constructor.
/// SetName is the single entry point: it picks one handler by name, and each handler reads a fixed
/// number of values in order, so the reader must sit at that entry's operands when SetName is
/// called. When emitBytes is true, a few handlers also append encoded bytes and tag bytes to
/// Output. These handlers add an offset taken from the header passed to SetHeader and then raise
/// Flag. Options and Output build up across calls and are not cleared here.
/// </summary>
internal sealed class OpcodeTranslator : WrappingStreamReader, IFlagSetter
{
    /// <summary>
    /// Collects emitted bytes in call order for the life of the instance; callers read it through
    /// Output, and nothing here rewinds or truncates it.
    /// </summary>
    private System.IO.MemoryStream output;
    private System.Collections.Generic.List<int> offsets;
    /// <summary>
    /// Set by the emitting handlers after they write; only SetFlag changes it, so once true it
    /// stays true until a caller passes false.
    /// </summary>
    private bool flag;
    /// <summary>
    /// Fixed at construction; when false, the tagged handlers still update options but write
    /// nothing and leave the flag alone.
    /// </summary>
    private bool emitBytes;
    /// <summary>
    /// Supplies the offsets added to emitted values; it is only read when emitBytes is true, so
    /// SetHeader should run before any such call.
    /// </summary>
    private SectionHeader header;
    /// <summary>
    /// Every handler writes its operands into this object; fields that no received entry names keep
    /// whatever values they already had.
    /// </summary>
    private CodecOptions options;
    public OpcodeTranslator(IVisitorTarget target, CodecOptions options, bool emitBytes)
        : base(target)
    {
        this.options = options;
        this.output = new System.IO.MemoryStream();
        this.offsets = new System.Collections.Generic.List<int>();
        this.emitBytes = emitBytes;
        this.Initialize();
    }
    private void Initialize()
    {
    }
    public override void SetName(string name)
    {
        // Dispatches on a uint computed from the name, then compares the whole name against a
        // decoded string so that a different name with the same value does not run the handler; a
        // name that matches no case is ignored and reads no operands.
        switch (KeyHasher.aekc(name))
        {
            case 179515601u:
                if (name == StringTable.DecodeString(2109482078))
                {
                    this.PushInt64();
                }
                break;
            case 196408704u:
                if (name == StringTable.DecodeString(2109487644))
                {
                    this.PushOperandU();
                }
                break;
            case 237643024u:
                if (name == StringTable.DecodeString(2109503196))
                {
                    this.PushTaggedLong16();
                }
                break;
            case 423244646u:
                if (name == StringTable.DecodeString(2109487747))
                {
                    this.PushOperandL();
                }
                break;
            case 476263234u:
                if (name == StringTable.DecodeString(2109482106))
                {
                    this.PushOperandF();
                }
                break;
            case 698458660u:
                if (name == StringTable.DecodeString(2109487630))
                {
                    this.PushIndexTag36();
                }
                break;
            case 847491071u:
                if (name == StringTable.DecodeString(2109487813))
                {
                    this.PushOperandR();
                }
                break;
            case 854261195u:
                if (name == StringTable.DecodeString(2109487911))
                {
                    this.PushOperandH();
                }
                break;
            case 1136309067u:
                if (name == StringTable.DecodeString(2109488054))
                {
                    this.PushArbitrary();
                }
                break;
            case 1181855383u:
                if (name == StringTable.DecodeString(2109482028))
                {
                    this.PushInt32();
                }
                break;
            case 1272698556u:
                if (name == StringTable.DecodeString(2109487894))
                {
                    this.PushLongAsLong();
                }
                break;
            case 1305749173u:
                if (name == StringTable.DecodeString(2109488077))
                {
                    this.PushBoolFromDouble();
                }
                break;
            case 1348852243u:
                if (name == StringTable.DecodeString(2109503053))
                {
                    this.PushOperandX();
                }
                break;
            case 1413579513u:
                if (name == StringTable.DecodeString(2109488047))
                {
                    this.PushTaggedLong18();
                }
                break;
            case 1726934767u:
                if (name == StringTable.DecodeString(2109487993))
                {
                    this.PushOperandK();
                }
                break;
            case 1995700502u:
                if (name == StringTable.DecodeString(2109487871))
                {
                    this.PushOperandS();
                }
                break;
            case 2010794635u:
                if (name == StringTable.DecodeString(2109488061))
                {
                    this.PushTaggedLong15();
                }
                break;
            case 2229825399u:
                if (name == StringTable.DecodeString(2109482059))
                {
                    this.PushUInt64();
                }
                break;
            case 2330475239u:
                if (name == StringTable.DecodeString(2109487786))
                {
                    this.PushThreeInts();
                }
                break;
            case 2468569863u:
                if (name == StringTable.DecodeString(2109487672))
                {
                    this.PushIndexTag37();
                }
                break;
            case 2556651472u:
                if (name == StringTable.DecodeString(2109488096))
                {
                    this.PushIntAsLong();
                }
                break;
            case 2563489056u:
                if (name == StringTable.DecodeString(2109502241))
                {
                    this.PushOperandM();
                }
                break;
            case 2570065113u:
                if (name == StringTable.DecodeString(2109482091))
                {
                    this.PushOperandG();
                }
                break;
            case 2661025961u:
                if (name == StringTable.DecodeString(2109487944))
                {
                    this.PushDoubleArray6();
                }
                break;
            case 2693567530u:
                if (name == StringTable.DecodeString(2109487824))
                {
                    this.PushOperandQ();
                }
                break;
            case 3293585630u:
                if (name == StringTable.DecodeString(2109488093))
                {
                    this.PushOperandD();
                }
                break;
            case 3324419997u:
                if (name == StringTable.DecodeString(2109487983))
                {
                    this.PushLongAsInt();
                }
                break;
            case 3357414043u:
                if (name == StringTable.DecodeString(2109488007))
                {
                    this.PushOperandJ();
                }
                break;
            case 3358974499u:
                if (name == StringTable.DecodeString(2109488020))
                {
                    this.PushVector4();
                }
                break;
            case 3491703980u:
                if (name == StringTable.DecodeString(2109498740))
                {
                    this.PushDualValue();
                }
                break;
            case 3641136376u:
                if (name == StringTable.DecodeString(2109487959))
                {
                    this.PushOperandI();
                }
                break;
            case 3858027415u:
                if (name == StringTable.DecodeString(2109487886))
                {
                    this.PushLongAsULong();
                }
                break;
            case 3907553254u:
                if (name == StringTable.DecodeString(2109487853))
                {
                    this.PushOperandT();
                }
                break;
            case 4034214232u:
                if (name == StringTable.DecodeString(2109487798))
                {
                    this.NoOperation();
                }
                break;
        }
    }
    /// <summary>
    /// Each single-operand handler like this reads exactly one value with ReadInt32 and overwrites
    /// one options field, so if an entry repeats, only its last value is kept.
    /// </summary>
    public void PushInt32()
    {
        this.options.Quantizer = this.ReadInt32();
    }
    /// <summary>
    /// Reads one ReadInt32 value into EndOffset, the same field PushLongAsLong writes, so whichever
    /// of the two entries comes later wins.
    /// </summary>
    public void PushInt64()
    {
        this.options.EndOffset = this.ReadInt32();
    }
    public void PushUInt64()
    {
        this.options.Level = this.ReadInt32();
    }
    public void PushOperandF()
    {
        this.options.Phase = this.ReadInt32();
    }
    public void PushOperandG()
    {
        this.options.Rank = this.ReadInt32();
    }
    /// <summary>
    /// Reads four values in sequence and passes them to DoubleQuad in reverse order: reads of 1, 2,
    /// 3, 4 produce DoubleQuad(4, 3, 2, 1).
    /// </summary>
    public void PushVector4()
    {
        double first = this.GetPrimaryReader().atrx();
        double second = this.GetPrimaryReader().atrx();
        double third = this.GetPrimaryReader().atrx();
        double fourth = this.GetPrimaryReader().atrx();
        this.options.Palette = new DoubleQuad(fourth, third, second, first);
    }
    public void PushOperandJ()
    {
        this.options.Index = this.ReadInt32();
    }
    public void PushArbitrary()
    {
        // ReadDoubleArray decides how many values this entry consumes.
        this.options.Weights = this.ReadDoubleArray();
    }
    /// <summary>
    /// Stores the operand, and when emitting, writes ojg of the operand plus the header's agxt
    /// field, followed by tag byte 15; for example, operand 10 with agxt 100 writes ojg(110) and
    /// then 15.
    /// </summary>
    public void PushTaggedLong15()
    {
        long value = this.ReadInt32();
        this.options.Anchor = value;
        if (this.emitBytes)
        {
            // The cast back to int loses nothing because value came from a 32-bit read.
            byte[] array = BinaryConverter.ojg((int)value + this.Header().agxt);
            this.Output.Write(array, 0, array.Length);
            this.Output.WriteByte(15);
            this.SetFlag(true);
        }
    }
    /// <summary>
    /// Same pattern as PushTaggedLong15, stored in Span, offset by agxs and followed by tag byte
    /// 16.
    /// </summary>
    public void PushTaggedLong16()
    {
        long value = this.ReadInt32();
        this.options.Span = value;
        if (this.emitBytes)
        {
            byte[] array = BinaryConverter.ojg((int)value + this.Header().agxs);
            this.Output.Write(array, 0, array.Length);
            this.Output.WriteByte(16);
            this.SetFlag(true);
        }
    }
    /// <summary>
    /// Same pattern, stored in MinValue, offset by Reserved and followed by tag byte 17.
    /// </summary>
    public void PushTaggedLong18()
    {
        long value = this.ReadInt32();
        this.options.MinValue = value;
        if (this.emitBytes)
        {
            byte[] array = BinaryConverter.ojg((int)value + this.Header().Reserved);
            this.Output.Write(array, 0, array.Length);
            this.Output.WriteByte(17);
            this.SetFlag(true);
        }
    }
    /// <summary>
    /// Reads two operands in order: the first goes to MinLimit and is also the emitted value, while
    /// the second goes to MaxValue and is never written to Output.
    /// </summary>
    public void PushDualValue()
    {
        // Reinterpreting as uint keeps MinLimit non-negative: a read of -1 is stored there as
        // 4294967295, while the emitted (int)size turns it back into -1 before EndIndex is added.
        uint size = unchecked((uint)this.ReadInt32());
        long value = this.ReadInt32();
        this.options.MaxValue = value;
        this.options.MinLimit = (long)size;
        if (this.emitBytes)
        {
            byte[] array = BinaryConverter.ojg((int)size + this.Header().EndIndex);
            this.Output.Write(array, 0, array.Length);
            this.Output.WriteByte(18);
            this.SetFlag(true);
        }
    }
    public void PushOperandD()
    {
        this.options.Step = this.ReadInt32();
    }
    /// <summary>
    /// Convert.ToBoolean gives false for 0.0 and true for any other value, so a read of 0.5 sets
    /// Flagged.
    /// </summary>
    public void PushBoolFromDouble()
    {
        double value = this.GetPrimaryReader().atrx();
        this.options.Flagged = System.Convert.ToBoolean(value);
    }
    public void PushIntAsLong()
    {
        // Widens the 32-bit read to long; the stored value still stays within the int range.
        this.options.StartOffset = (long)this.ReadInt32();
    }
    public void PushLongAsLong()
    {
        this.options.EndOffset = (long)this.ReadInt32();
    }
    public void PushLongAsULong()
    {
        this.options.Interval = (long)this.ReadInt32();
    }
    public void PushOperandH()
    {
        this.options.Mode = this.ReadInt32();
    }
    public void PushOperandI()
    {
        this.options.Quality = this.ReadInt32();
    }
    /// <summary>
    /// Reads six values and passes them to ExportSettings reversed: reads 1 through 6 give the
    /// array {6, 5, 4, 3, 2, 1}.
    /// </summary>
    public void PushDoubleArray6()
    {
        double first = this.GetPrimaryReader().atrx();
        double second = this.GetPrimaryReader().atrx();
        double third = this.GetPrimaryReader().atrx();
        double fourth = this.GetPrimaryReader().atrx();
        double fifth = this.GetPrimaryReader().atrx();
        double sixth = this.GetPrimaryReader().atrx();
        this.options.Encoder = new ExportSettings(new double[]
        {
            sixth,
            fifth,
            fourth,
            third,
            second,
            first
        });
    }
    public void PushOperandK()
    {
        this.options.Count = this.ReadInt32();
    }
    public void PushLongAsInt()
    {
        this.options.MaxLimit = (long)this.ReadInt32();
    }
    public void PushOperandM()
    {
        this.options.Row = this.ReadInt32();
    }
    public void PushOperandL()
    {
        this.options.Slot = this.ReadInt32();
    }
    /// <summary>
    /// The name is recognised but nothing is read, so the reader position is left unchanged.
    /// </summary>
    public void NoOperation()
    {
    }
    /// <summary>
    /// Reads three values: reads 7, 8, 9 give Sub 7, Depth 8 and Column 9. Active becomes true
    /// whenever this entry is seen, and no handler here sets it back to false.
    /// </summary>
    public void PushThreeInts()
    {
        int first = this.ReadInt32();
        int second = this.ReadInt32();
        int third = this.ReadInt32();
        this.options.Column = third;
        this.options.Depth = second;
        this.options.Sub = first;
        this.options.Active = true;
    }
    public void PushOperandQ()
    {
        this.options.Stage = this.ReadInt32();
    }
    public void PushOperandR()
    {
        this.options.Shift = this.ReadInt32();
    }
    public void PushOperandS()
    {
        this.options.Rank2 = this.ReadInt32();
    }
    public void PushOperandT()
    {
        this.options.Resolution = this.ReadInt32();
    }
    public void PushOperandU()
    {
        this.options.Channel = this.ReadInt32();
    }
    /// <summary>
    /// Unlike the single-tag handlers, this writes two bytes after the ojg result, 12 then 36, and
    /// uses the header's StartIndex as the offset.
    /// </summary>
    public void PushIndexTag36()
    {
        int value = this.ReadInt32();
        this.options.LowBound = value;
        if (this.emitBytes)
        {
            byte[] array = BinaryConverter.ojg(value + this.Header().StartIndex);
            this.Output.Write(array, 0, array.Length);
            this.Output.WriteByte(12);
            this.Output.WriteByte(36);
            this.SetFlag(true);
        }
    }
    /// <summary>
    /// Mirrors PushIndexTag36 for HighBound, taking its offset from RecordSize and writing trailing
    /// bytes 12 then 37.
    /// </summary>
    public void PushIndexTag37()
    {
        int value = this.ReadInt32();
        this.options.HighBound = value;
        if (this.emitBytes)
        {
            byte[] array = BinaryConverter.ojg(value + this.Header().RecordSize);
            this.Output.Write(array, 0, array.Length);
            this.Output.WriteByte(12);
            this.Output.WriteByte(37);
            this.SetFlag(true);
        }
    }
    public void PushOperandX()
    {
        this.options.Group = this.ReadInt32();
    }
    /// <summary>
    /// Exposes the live stream rather than a snapshot; after writes its Position is at the end, so
    /// a reader must seek to 0 or use ToArray.
    /// </summary>
    public System.IO.MemoryStream Output
    {
        get
        {
            return this.output;
        }
    }
    public System.Collections.Generic.List<int> Offsets
    {
        get
        {
            return this.offsets;
        }
    }
    public bool Flag
    {
        get
        {
            return this.flag;
        }
    }
    /// <summary>
    /// The emitting handlers only ever pass true; clearing the flag is left to whatever calls this.
    /// </summary>
    public void SetFlag(bool value)
    {
        this.flag = value;
    }
    /// <summary>
    /// Returns whatever SetHeader last stored; the tagged handlers read it on every emitting call,
    /// so replacing it changes the offsets of later writes only.
    /// </summary>
    public SectionHeader Header()
    {
        return this.header;
    }
    public void SetHeader(SectionHeader header)
    {
        this.header = header;
    }
}
