/*
 * Runs glyph-hinting bytecode (TrueType-style instruction names) as a stack machine. Execute reads
 * one opcode byte at a time from an Entry range and dispatches it to a private handler. Each
 * handler pops its operands from state.Context and either pushes results or moves points in the
 * zones that state exposes. Everything mutable lives in the shared PredictorState: the stack,
 * storage, vectors, zone pointers, reference points, loop count and rounding mode. Nested codecs
 * made by CALL and LOOPCALL therefore change the same state as their caller. Geometric stack
 * values are mostly 26.6 fixed point (value × 64) and vector reads are 2.14. Any change to
 * Forward, Backward or Identity must be followed by UpdateProjections.
 */
using System;

internal sealed partial class Codec
{
  /// <summary>
  /// Shared interpreter state; the same instance is passed to every nested codec, so a called
  /// function's pushes, pops, vector changes and point moves remain visible to the caller after it
  /// returns.
  /// </summary>
  internal PredictorState state;

  /// <summary>
  /// Byte values of the instructions as they appear in the stream; a byte with no member here still
  /// casts to Opcode, reaches the default branch of Execute and throws NotSupportedException.
  /// </summary>
  internal enum Opcode : byte
  {
    SVTCA0 = 0,
    SVTCA1 = 1,
    SPVTCA0 = 2,
    SPVTCA1 = 3,
    SFVTCA0 = 4,
    SFVTCA1 = 5,
    SPVTL_0 = 6,
    SPVTL_1 = 7,
    SFVTL_0 = 8,
    SFVTL_1 = 9,
    SPVFS = 10,
    SFVFS = 11,
    GPV = 12,
    GFV = 13,
    SFVTPV = 14,
    ISECT = 15,
    SRP0 = 16,
    SRP1 = 17,
    SRP2 = 18,
    SZP0 = 19,
    SZP1 = 20,
    SZP2 = 21,
    SZPS = 22,
    SLOOP = 23,
    RTG = 24,
    RTHG = 25,
    SMD = 26,
    ELSE = 27,
    JMPR = 28,
    SCVTCI = 29,
    SSWCI = 30,
    SSW = 31,
    DUP = 32,
    POP = 33,
    CLEAR = 34,
    SWAP = 35,
    DEPTH = 36,
    CINDEX = 37,
    MINDEX = 38,
    LOOPCALL = 42,
    CALL = 43,
    FDEF = 44,
    ENDF = 45,
    MDAP0 = 46,
    MDAP1 = 47,
    IUP_0 = 48,
    IUP_1 = 49,
    SHP_0 = 50,
    SHP_1 = 51,
    SHPIX = 56,
    IP = 57,
    /// <summary>
    /// The low bit of MSIRP is passed as flags; when set, MoveStackIndirectRelativePoint also makes
    /// the moved point the new StepA.
    /// </summary>
    MSIRP_0 = 58,
    MSIRP_1 = 59,
    ALIGNRP = 60,
    RTDG = 61,
    /// <summary>
    /// The low bit of MIAP is passed as flags; when set, MoveIndirectAbsolutePoint applies the
    /// cut-in test and rounds the distance.
    /// </summary>
    MIAP0 = 62,
    MIAP1 = 63,
    NPUSHB = 64,
    NPUSHW = 65,
    WS = 66,
    RS = 67,
    WCVTP = 68,
    RCVT = 69,
    GC_0 = 70,
    GC_1 = 71,
    SCFS = 72,
    MD_0 = 73,
    MD_1 = 74,
    MPPEM = 75,
    FLIPON = 77,
    FLIPOFF = 78,
    LT = 80,
    LTEQ = 81,
    GT = 82,
    GTEQ = 83,
    EQ = 84,
    NEQ = 85,
    ODD = 86,
    EVEN = 87,
    IF = 88,
    EIF = 89,
    AND = 90,
    OR = 91,
    NOT = 92,
    DELTAP1 = 93,
    SDB = 94,
    SDS = 95,
    ADD = 96,
    SUB = 97,
    DIV = 98,
    MUL = 99,
    ABS = 100,
    NEG = 101,
    FLOOR = 102,
    ROUND1 = 104,
    ROUND2 = 105,
    ROUND3 = 106,
    ROUND4 = 107,
    WCVTF = 112,
    DELTAP2 = 113,
    DELTAP3 = 114,
    DELTAC0 = 115,
    DELTAC1 = 116,
    DELTAC2 = 117,
    SROUND = 118,
    JROT = 120,
    JROF = 121,
    ROFF = 122,
    RUTG = 124,
    RDTG = 125,
    FLIPRGON = 129,
    SCANCTRL = 133,
    SDPVTL_0 = 134,
    SDPVTL_1 = 135,
    GETINFO = 136,
    IDEF = 137,
    ROLL = 138,
    MAX = 139,
    MIN = 140,
    SCANTYPE = 141,
    INSTCTRL = 142,
    /// <summary>
    /// PUSHB_n pushes n + 1 inline bytes, so PUSHB_0 reads one byte and PUSHB_7 reads eight;
    /// SkipInstruction steps over the same counts.
    /// </summary>
    PUSHB_0 = 176,
    PUSHB_1 = 177,
    PUSHB_2 = 178,
    PUSHB_3 = 179,
    PUSHB_4 = 180,
    PUSHB_5 = 181,
    PUSHB_6 = 182,
    PUSHB_7 = 183,
    /// <summary>
    /// PUSHW_n pushes n + 1 signed big-endian words, reading 2(n + 1) inline bytes; PUSHW_7
    /// therefore consumes 16 bytes.
    /// </summary>
    PUSHW_0 = 184,
    PUSHW_1 = 185,
    PUSHW_2 = 186,
    PUSHW_3 = 187,
    PUSHW_4 = 188,
    PUSHW_5 = 189,
    PUSHW_6 = 190,
    PUSHW_7 = 191,
    /// <summary>
    /// The offset from MDRP_0 is a five-bit flag set: 16 makes the point the new StepA, 8 applies
    /// the minimum distance Gain, 4 enables rounding, and the low two bits pick a Coefficients
    /// entry.
    /// </summary>
    MDRP_0 = 192,
    MDRP_1 = 193,
    MDRP_2 = 194,
    MDRP_3 = 195,
    MDRP_4 = 196,
    MDRP_5 = 197,
    MDRP_6 = 198,
    MDRP_7 = 199,
    MDRP_8 = 200,
    MDRP_9 = 201,
    MDRP_10 = 202,
    MDRP_11 = 203,
    MDRP_12 = 204,
    MDRP_13 = 205,
    MDRP_14 = 206,
    MDRP_15 = 207,
    MDRP_16 = 208,
    MDRP_17 = 209,
    MDRP_18 = 210,
    MDRP_19 = 211,
    MDRP_20 = 212,
    MDRP_21 = 213,
    MDRP_22 = 214,
    MDRP_23 = 215,
    MDRP_24 = 216,
    MDRP_25 = 217,
    MDRP_26 = 218,
    MDRP_27 = 219,
    MDRP_28 = 220,
    MDRP_29 = 221,
    MDRP_30 = 222,
    MDRP_31 = 223,
    /// <summary>
    /// The offset from MIRP_0 uses the same five flag bits as MDRP; bit 4 additionally turns on the
    /// control-value cut-in test before rounding.
    /// </summary>
    MIRP_0 = 224,
    MIRP_1 = 225,
    MIRP_2 = 226,
    MIRP_3 = 227,
    MIRP_4 = 228,
    MIRP_5 = 229,
    MIRP_6 = 230,
    MIRP_7 = 231,
    MIRP_8 = 232,
    MIRP_9 = 233,
    MIRP_10 = 234,
    MIRP_11 = 235,
    MIRP_12 = 236,
    MIRP_13 = 237,
    MIRP_14 = 238,
    MIRP_15 = 239,
    MIRP_16 = 240,
    MIRP_17 = 241,
    MIRP_18 = 242,
    MIRP_19 = 243,
    MIRP_20 = 244,
    MIRP_21 = 245,
    MIRP_22 = 246,
    MIRP_23 = 247,
    MIRP_24 = 248,
    MIRP_25 = 249,
    MIRP_26 = 250,
    MIRP_27 = 251,
    MIRP_28 = 252,
    MIRP_29 = 253,
    MIRP_30 = 254,
    MIRP_31 = 255,
  }

  /// <summary>
  /// Instruction range being run; it is indexed by absolute byte position, and GetStart and GetEnd
  /// bound it inclusively, which is why nested function entries can share the font's whole byte
  /// array.
  /// </summary>
  private Entry program;
  /// <summary>
  /// Index of the next byte to read. Execute, the push handlers, the jumps and SkipInstruction all
  /// advance it, so inline data is consumed in place rather than being parsed ahead of time.
  /// </summary>
  private int position;
  /// <summary>
  /// Source of the control values (held in pixels), the storage limit, the per-size scale and
  /// pixels-per-em, and the function table that CALL and LOOPCALL read.
  /// </summary>
  private RecordHeader2 font;
  /// <summary>
  /// Supplies the size key that selects which font size answers MPPEM, the delta instructions and
  /// the font-unit conversions.
  /// </summary>
  private LookupOptions options;
  private FallbackSample glyph;
  /// <summary>
  /// Function bodies that FDEF records, keyed by function number; each codec starts with its own
  /// empty table, even when it shares state with its caller.
  /// </summary>
  private IntKeyTable functions;

  /// <summary>
  /// Wraps raw bytes in an Entry and starts from a fresh PredictorState, so nothing from another
  /// run is shared.
  /// </summary>
  public Codec(byte[] instructions, RecordHeader2 font, LookupOptions options) : this(new Entry(instructions), font, options)
  {
  }

  public Codec(Entry program, RecordHeader2 font, LookupOptions options) : this(program, font, options, new PredictorState())
  {
  }

  /// <summary>
  /// Every other constructor ends here; it stores the collaborators as given and installs an empty
  /// function table.
  /// </summary>
  public Codec(Entry program, RecordHeader2 font, LookupOptions options, PredictorState state)
  {
    this.program = program;
    this.font = font;
    this.options = options;
    this.state = state;
    this.SetGraphicsState(new IntKeyTable());
  }

  /// <summary>
  /// Runs the instruction bytes attached to a glyph's source; the source must be a ChannelSource or
  /// the cast throws before any state is stored.
  /// </summary>
  public Codec(FallbackSample glyph, RecordHeader2 font, LookupOptions options, PredictorState state) : this(new Entry(((ChannelSource)glyph.GetSource()).Instructions), font, options, state)
  {
    this.glyph = glyph;
  }

  /// <summary>
  /// Returns the table that FunctionDefinition fills; callers that want the recorded FDEF bodies
  /// must read it from the codec that ran the definitions.
  /// </summary>
  internal IntKeyTable GraphicsState()
  {
    return this.functions;
  }

  private void SetGraphicsState(IntKeyTable table)
  {
    this.functions = table;
  }

  /// <summary>
  /// Snaps a value to the 1/64 grid by converting to 26.6 and back; e.g. 1.01 → round(64.64) = 65 →
  /// 65 / 64 = 1.015625.
  /// </summary>
  public static double Quantize(double value)
  {
    return FromF26Dot6(ToF26Dot6(value));
  }

  /// <summary>
  /// Runs from GetStart through GetEnd inclusive. ENDF returns at once, which is how a nested codec
  /// running a function body stops at its terminator. A ConfigException (thrown by
  /// FunctionDefinition on a nested definition) is caught here and ends the run, leaving the stack
  /// and points as they were at that moment.
  /// </summary>
  public void Execute()
  {
    try
    {
      this.position = this.program.GetStart();
      while (this.position <= this.program.GetEnd())
      {
        // position is advanced before dispatch, so any handler that reads inline data starts at
        // the byte after the opcode, and relative jumps must allow for that one-byte lead.
        Opcode opcode = (Opcode)this.program[this.position++];
        switch (opcode)
        {
          case Opcode.SPVFS: this.SetProjectionVectorFromStack(); break;
          case Opcode.SFVFS: this.SetFreedomVectorFromStack(); break;
          case Opcode.GPV: this.GetProjectionVector(); break;
          case Opcode.GFV: this.GetFreedomVector(); break;
          case Opcode.MD_0: this.MeasureDistance(0); break;
          case Opcode.MD_1: this.MeasureDistance(1); break;
          case Opcode.SFVTPV: this.SetFreedomVectorToProjection(); break;
          case Opcode.ISECT: this.Intersect(); break;
          case Opcode.SRP0: this.SetReferencePoint0(); break;
          case Opcode.SRP1: this.SetReferencePoint1(); break;
          case Opcode.SRP2: this.SetReferencePoint2(); break;
          case Opcode.SZP0: this.SetZonePointer0(); break;
          case Opcode.SZP1: this.SetZonePointer1(); break;
          case Opcode.SZP2: this.SetZonePointer2(); break;
          case Opcode.SZPS: this.SetZonePointers(); break;
          case Opcode.SLOOP: this.SetLoop(); break;
          case Opcode.ALIGNRP: this.AlignToReference(); break;
          case Opcode.RTDG: this.RoundToDoubleGrid(); break;
          case Opcode.ROLL: this.Roll(); break;
          case Opcode.MAX: this.Max(); break;
          case Opcode.MIN: this.Min(); break;
          case Opcode.NEG: this.Negate(); break;
          case Opcode.FLOOR: this.Floor(); break;
          case Opcode.SHPIX: this.ShiftPointByPixels(); break;
          case Opcode.IP: this.InterpolatePoint(); break;
          case Opcode.IUP_0: this.InterpolateUntouchedPoints(0); break;
          case Opcode.IUP_1: this.InterpolateUntouchedPoints(1); break;
          case Opcode.SHP_0:
          // The low bit of the opcode selects the reference used by ShiftPoint: SHP_0 (50) passes
          // 0 and SHP_1 (51) passes 1.
          case Opcode.SHP_1: this.ShiftPoint((int)opcode & 1); break;
          case Opcode.RTG: this.RoundToGrid(); break;
          case Opcode.RTHG: this.RoundToHalfGrid(); break;
          case Opcode.MIAP0: this.MoveIndirectAbsolutePoint(0); break;
          case Opcode.MIAP1: this.MoveIndirectAbsolutePoint(1); break;
          case Opcode.CINDEX: this.CopyIndex(); break;
          case Opcode.MINDEX: this.MoveIndex(); break;
          case Opcode.SVTCA0: this.SetVectorsToAxis(0); break;
          case Opcode.SVTCA1: this.SetVectorsToAxis(1); break;
          case Opcode.SPVTCA0:
          // The whole opcode byte is passed, and the handler takes only its low bit; SPVTCA0 (2)
          // and SPVTCA1 (3) give the two axis choices.
          case Opcode.SPVTCA1: this.SetProjectionVectorToAxis((byte)opcode); break;
          case Opcode.SFVTCA0:
          case Opcode.SFVTCA1: this.SetFreedomVectorToAxis((byte)opcode); break;
          case Opcode.SPVTL_0: this.SetProjectionVectorToLine(0); break;
          case Opcode.SPVTL_1: this.SetProjectionVectorToLine(1); break;
          case Opcode.SFVTL_0:
          case Opcode.SFVTL_1: this.SetFreedomVectorToLine((int)opcode); break;
          case Opcode.CLEAR: this.ClearStack(); break;
          case Opcode.SWAP: this.Swap(); break;
          case Opcode.DEPTH: this.StackDepth(); break;
          case Opcode.WCVTP: this.WriteControlValuePixels(); break;
          case Opcode.ROUND1: this.Round(0); break;
          case Opcode.ROUND2: this.Round(1); break;
          case Opcode.ROUND3: this.Round(2); break;
          case Opcode.ROUND4: this.Round(3); break;
          case Opcode.WCVTF: this.WriteControlValueFunits(); break;
          case Opcode.DELTAP2:
          // The raw opcode lets DeltaPoint add 16 to the ppem band for 113 and 32 for 114; DELTAP1
          // (93) adds nothing.
          case Opcode.DELTAP3: this.DeltaPoint((int)opcode); break;
          case Opcode.DELTAC0:
          case Opcode.DELTAC1:
          // DeltaControlValue applies the same banding, adding 16 for 116 and 32 for 117, with 115
          // as the base band.
          case Opcode.DELTAC2: this.DeltaControlValue((int)opcode); break;
          case Opcode.SROUND: this.SuperRound(); break;
          case Opcode.JROT: this.JumpRelativeOnTrue(); break;
          case Opcode.JROF: this.JumpRelativeOnFalse(); break;
          case Opcode.ROFF: this.RoundOff(); break;
          case Opcode.RUTG: this.RoundUpToGrid(); break;
          case Opcode.RDTG: this.RoundDownToGrid(); break;
          case Opcode.FLIPRGON: this.FlipRangeOn(); break;
          case Opcode.FDEF: this.FunctionDefinition(); break;
          case Opcode.ENDF:
            this.EndFunction();
            // Returning here rather than breaking ends this codec's run; in a nested call, control
            // then goes back to the caller's loop.
            return;
          case Opcode.NPUSHB: this.PushBytesCounted(); break;
          case Opcode.NPUSHW: this.PushWordsCounted(); break;
          case Opcode.WS: this.WriteStore(); break;
          case Opcode.RS: this.ReadStore(); break;
          case Opcode.MPPEM: this.MeasurePixelsPerEm(); break;
          case Opcode.FLIPON: this.FlipOn(); break;
          case Opcode.FLIPOFF: this.FlipOff(); break;
          case Opcode.LT: this.LessThan(); break;
          case Opcode.LTEQ: this.LessThanOrEqual(); break;
          case Opcode.GT: this.GreaterThan(); break;
          case Opcode.GTEQ: this.GreaterThanOrEqual(); break;
          case Opcode.EQ: this.Equal(); break;
          case Opcode.NEQ: this.NotEqual(); break;
          case Opcode.IF: this.If(); break;
          case Opcode.SMD: this.SetMinimumDistance(); break;
          case Opcode.ELSE: this.Else(); break;
          case Opcode.JMPR: this.JumpRelative(); break;
          case Opcode.EIF: this.EndIf(); break;
          case Opcode.AND: this.And(); break;
          case Opcode.OR: this.Or(); break;
          case Opcode.NOT: this.Not(); break;
          case Opcode.DELTAP1: this.DeltaPoint((int)opcode); break;
          case Opcode.SDB: this.SetDeltaBase(); break;
          case Opcode.SDS: this.SetDeltaShift(); break;
          case Opcode.SCANTYPE: this.ScanType(); break;
          case Opcode.INSTCTRL: this.InstructionControl(); break;
          case Opcode.SCANCTRL: this.ScanControl(); break;
          case Opcode.SDPVTL_0:
          // Passing true makes SetVectorToLine set both Identity (from original coordinates) and
          // Backward (from current ones); odd opcode 135 also rotates them.
          case Opcode.SDPVTL_1: this.SetVectorToLine((int)opcode, true); break;
          case Opcode.GETINFO: this.GetInfo(); break;
          case Opcode.DIV: this.Divide(); break;
          case Opcode.MUL: this.Multiply(); break;
          case Opcode.ADD: this.Add(); break;
          case Opcode.SUB: this.Subtract(); break;
          case Opcode.ABS: this.Absolute(); break;
          case Opcode.SCVTCI: this.SetControlValueCutIn(); break;
          case Opcode.SSWCI: this.SetSingleWidthCutIn(); break;
          case Opcode.SSW: this.SetSingleWidth(); break;
          case Opcode.RCVT: this.ReadControlValue(); break;
          case Opcode.GC_0:
          // The low bit chooses the coordinate set: GC_0 reads current positions and GC_1 reads
          // original positions.
          case Opcode.GC_1: this.GetCoordinate((int)opcode & 1); break;
          case Opcode.SCFS: this.SetCoordinateFromStack(); break;
          case Opcode.DUP: this.Duplicate(); break;
          case Opcode.ODD: this.Odd(); break;
          case Opcode.EVEN: this.Even(); break;
          case Opcode.POP: this.PopValue(); break;
          case Opcode.LOOPCALL: this.LoopCall(); break;
          case Opcode.CALL: this.Call(); break;
          case Opcode.MDAP0: this.MoveDirectAbsolutePoint(0); break;
          case Opcode.MDAP1: this.MoveDirectAbsolutePoint(1); break;
          case Opcode.PUSHB_0: this.PushBytes(0); break;
          case Opcode.PUSHB_1: this.PushBytes(1); break;
          case Opcode.PUSHB_2: this.PushBytes(2); break;
          case Opcode.PUSHB_3: this.PushBytes(3); break;
          case Opcode.PUSHB_4: this.PushBytes(4); break;
          case Opcode.PUSHB_5: this.PushBytes(5); break;
          case Opcode.PUSHB_6: this.PushBytes(6); break;
          case Opcode.PUSHB_7: this.PushBytes(7); break;
          case Opcode.PUSHW_0: this.PushWords(0); break;
          case Opcode.PUSHW_1: this.PushWords(1); break;
          case Opcode.PUSHW_2: this.PushWords(2); break;
          case Opcode.PUSHW_3: this.PushWords(3); break;
          case Opcode.PUSHW_4: this.PushWords(4); break;
          case Opcode.PUSHW_5: this.PushWords(5); break;
          case Opcode.PUSHW_6: this.PushWords(6); break;
          case Opcode.PUSHW_7: this.PushWords(7); break;
          case Opcode.MSIRP_0: this.MoveStackIndirectRelativePoint(0); break;
          case Opcode.MSIRP_1: this.MoveStackIndirectRelativePoint(1); break;
          case Opcode.MDRP_0: this.MoveDirectRelativePoint(0); break;
          case Opcode.MDRP_1: this.MoveDirectRelativePoint(1); break;
          case Opcode.MDRP_2: this.MoveDirectRelativePoint(2); break;
          case Opcode.MDRP_3: this.MoveDirectRelativePoint(3); break;
          case Opcode.MDRP_4: this.MoveDirectRelativePoint(4); break;
          case Opcode.MDRP_5: this.MoveDirectRelativePoint(5); break;
          case Opcode.MDRP_6: this.MoveDirectRelativePoint(6); break;
          case Opcode.MDRP_7: this.MoveDirectRelativePoint(7); break;
          case Opcode.MDRP_8: this.MoveDirectRelativePoint(8); break;
          case Opcode.MDRP_9: this.MoveDirectRelativePoint(9); break;
          case Opcode.MDRP_10: this.MoveDirectRelativePoint(10); break;
          case Opcode.MDRP_11: this.MoveDirectRelativePoint(11); break;
          case Opcode.MDRP_12: this.MoveDirectRelativePoint(12); break;
          case Opcode.MDRP_13: this.MoveDirectRelativePoint(13); break;
          case Opcode.MDRP_14: this.MoveDirectRelativePoint(14); break;
          case Opcode.MDRP_15: this.MoveDirectRelativePoint(15); break;
          case Opcode.MDRP_16: this.MoveDirectRelativePoint(16); break;
          case Opcode.MDRP_17: this.MoveDirectRelativePoint(17); break;
          case Opcode.MDRP_18: this.MoveDirectRelativePoint(18); break;
          case Opcode.MDRP_19: this.MoveDirectRelativePoint(19); break;
          case Opcode.MDRP_20: this.MoveDirectRelativePoint(20); break;
          case Opcode.MDRP_21: this.MoveDirectRelativePoint(21); break;
          case Opcode.MDRP_22: this.MoveDirectRelativePoint(22); break;
          case Opcode.MDRP_23: this.MoveDirectRelativePoint(23); break;
          case Opcode.MDRP_24: this.MoveDirectRelativePoint(24); break;
          case Opcode.MDRP_25: this.MoveDirectRelativePoint(25); break;
          case Opcode.MDRP_26: this.MoveDirectRelativePoint(26); break;
          case Opcode.MDRP_27: this.MoveDirectRelativePoint(27); break;
          case Opcode.MDRP_28: this.MoveDirectRelativePoint(28); break;
          case Opcode.MDRP_29: this.MoveDirectRelativePoint(29); break;
          case Opcode.MDRP_30: this.MoveDirectRelativePoint(30); break;
          case Opcode.MDRP_31: this.MoveDirectRelativePoint(31); break;
          case Opcode.MIRP_0: this.MoveIndirectRelativePoint(0); break;
          case Opcode.MIRP_1: this.MoveIndirectRelativePoint(1); break;
          case Opcode.MIRP_2: this.MoveIndirectRelativePoint(2); break;
          case Opcode.MIRP_3: this.MoveIndirectRelativePoint(3); break;
          case Opcode.MIRP_4: this.MoveIndirectRelativePoint(4); break;
          case Opcode.MIRP_5: this.MoveIndirectRelativePoint(5); break;
          case Opcode.MIRP_6: this.MoveIndirectRelativePoint(6); break;
          case Opcode.MIRP_7: this.MoveIndirectRelativePoint(7); break;
          case Opcode.MIRP_8: this.MoveIndirectRelativePoint(8); break;
          case Opcode.MIRP_9: this.MoveIndirectRelativePoint(9); break;
          case Opcode.MIRP_10: this.MoveIndirectRelativePoint(10); break;
          case Opcode.MIRP_11: this.MoveIndirectRelativePoint(11); break;
          case Opcode.MIRP_12: this.MoveIndirectRelativePoint(12); break;
          case Opcode.MIRP_13: this.MoveIndirectRelativePoint(13); break;
          case Opcode.MIRP_14: this.MoveIndirectRelativePoint(14); break;
          case Opcode.MIRP_15: this.MoveIndirectRelativePoint(15); break;
          case Opcode.MIRP_16: this.MoveIndirectRelativePoint(16); break;
          case Opcode.MIRP_17: this.MoveIndirectRelativePoint(17); break;
          case Opcode.MIRP_18: this.MoveIndirectRelativePoint(18); break;
          case Opcode.MIRP_19: this.MoveIndirectRelativePoint(19); break;
          case Opcode.MIRP_20: this.MoveIndirectRelativePoint(20); break;
          case Opcode.MIRP_21: this.MoveIndirectRelativePoint(21); break;
          case Opcode.MIRP_22: this.MoveIndirectRelativePoint(22); break;
          case Opcode.MIRP_23: this.MoveIndirectRelativePoint(23); break;
          case Opcode.MIRP_24: this.MoveIndirectRelativePoint(24); break;
          case Opcode.MIRP_25: this.MoveIndirectRelativePoint(25); break;
          case Opcode.MIRP_26: this.MoveIndirectRelativePoint(26); break;
          case Opcode.MIRP_27: this.MoveIndirectRelativePoint(27); break;
          case Opcode.MIRP_28: this.MoveIndirectRelativePoint(28); break;
          case Opcode.MIRP_29: this.MoveIndirectRelativePoint(29); break;
          case Opcode.MIRP_30: this.MoveIndirectRelativePoint(30); break;
          case Opcode.MIRP_31: this.MoveIndirectRelativePoint(31); break;
          // Any byte that is not handled above throws and leaves the run. The ResourceStrings text
          // is formatted with the opcode value.
          default: throw new NotSupportedException(string.Format(ResourceStrings.GetString(-1405643740), opcode));
        }
      }
    }
    catch (ConfigException)
    {
    }
  }

  /// <summary>
  /// Pops the function number and then the repeat count, and runs the function that many times,
  /// each time in a new codec over the shared state. A count of zero or less runs nothing. A null
  /// table entry is skipped silently on each pass, but the count is still honoured.
  /// </summary>
  private void LoopCall()
  {
    int index = (int)this.state.Context.Pop();
    for (int count = (int)this.state.Context.Pop(), i = 0; i < count; i++)
    {
      Entry function = this.font.GetTables().GetFunctionTable().GetFunctions()[index];
      if (function != null)
      {
        Codec codec = new Codec(function, this.font, this.options, this.state);
        codec.Execute();
      }
    }
  }

  /// <summary>
  /// Pops a function number, looks it up in the font's function table and runs it in a nested codec
  /// over the same state; its stack effects and point moves persist after it returns.
  /// </summary>
  private void Call()
  {
    int index = (int)this.state.Context.Pop();
    Entry function = this.font.GetTables().GetFunctionTable().GetFunctions()[index];
    if (function != null)
    {
      Codec codec = new Codec(function, this.font, this.options, this.state);
      codec.Execute();
    }
  }

  /// <summary>
  /// Pops the value first and the index second, matching the order they were pushed. Indices at or
  /// beyond the profile's maximum storage discard the pair without error.
  /// </summary>
  private void WriteStore()
  {
    double value = this.state.Context.Pop();
    int index = (int)this.state.Context.Pop();
    if (index < this.font.GetTables().GetMaximumProfile().GetMaxStorage())
    {
      this.state.Properties[index] = value;
    }
  }

  /// <summary>
  /// An index at or past the maximum storage reads as 0. An index within range that was never
  /// written throws ArgumentException instead of defaulting, so programs must write a slot before
  /// reading it.
  /// </summary>
  private void ReadStore()
  {
    int index = (int)this.state.Context.Pop();
    if (index >= this.font.GetTables().GetMaximumProfile().GetMaxStorage())
    {
      this.state.Context.Push(0d);
      return;
    }
    if (!this.state.Properties.Contains(index))
    {
      throw new ArgumentException(ResourceStrings.GetString(-1405643669));
    }
    this.state.Context.Push((double)this.state.Properties[index]);
  }

  /// <summary>
  /// Pushes the current size's pixels per em as a plain integer, not in 26.6, so comparisons
  /// against it use whole pixel counts.
  /// </summary>
  private void MeasurePixelsPerEm()
  {
    this.state.Context.Push(this.font.GetSizes().GetSize(this.options.GetSizeKey()).GetPixelsPerEm());
  }

  /// <summary>
  /// IsActive is the flag that MoveIndirectRelativePoint checks before forcing a control value's
  /// sign to match the original distance.
  /// </summary>
  private void FlipOn()
  {
    this.state.IsActive = true;
  }

  private void FlipOff()
  {
    this.state.IsActive = false;
  }

  /// <summary>
  /// The top of the stack is the right-hand operand: with 3 pushed and then 5, left is 3 and right
  /// is 5, so 1 is pushed. The other comparisons below follow the same order.
  /// </summary>
  private void LessThan()
  {
    double right = this.state.Context.Pop();
    double left = this.state.Context.Pop();
    this.state.Context.Push(left < right ? 1 : 0);
  }

  private void LessThanOrEqual()
  {
    double right = this.state.Context.Pop();
    double left = this.state.Context.Pop();
    this.state.Context.Push(left <= right ? 1 : 0);
  }

  private void GreaterThan()
  {
    double right = this.state.Context.Pop();
    double left = this.state.Context.Pop();
    this.state.Context.Push(left > right ? 1 : 0);
  }

  private void GreaterThanOrEqual()
  {
    double right = this.state.Context.Pop();
    double left = this.state.Context.Pop();
    this.state.Context.Push(left >= right ? 1 : 0);
  }

  private void Equal()
  {
    double right = this.state.Context.Pop();
    double left = this.state.Context.Pop();
    this.state.Context.Push(left == right ? 1 : 0);
  }

  private void NotEqual()
  {
    double right = this.state.Context.Pop();
    double left = this.state.Context.Pop();
    this.state.Context.Push(left != right ? 1 : 0);
  }

  /// <summary>
  /// A nonzero condition skips nothing, and execution continues into the then-branch; the ELSE that
  /// later ends that branch jumps to the matching EIF. On zero, depth tracks nested IFs, and
  /// skipping stops just past the ELSE at depth 1 or past the EIF that brings depth back to 0.
  /// </summary>
  private void If()
  {
    int depth = 0;
    if ((int)this.state.Context.Pop() == 0)
    {
      depth++;
      bool found = false;
      // The bound keeps an unmatched IF from reading past the range; the main loop then ends
      // because position is beyond GetEnd.
      while (this.position <= this.program.GetEnd() && !found)
      {
        Opcode opcode;
        // Stepping whole instructions, rather than single bytes, keeps inline push data from being
        // mistaken for IF, ELSE or EIF bytes.
        this.SkipInstruction(this.program, out opcode);
        switch (opcode)
        {
          case Opcode.IF:
            depth++;
            break;
          case Opcode.ELSE:
            if (depth == 1)
            {
              found = true;
            }
            break;
          case Opcode.EIF:
            depth--;
            if (depth == 0)
            {
              found = true;
            }
            break;
        }
      }
    }
  }

  /// <summary>
  /// Gain is the minimum distance in pixels that MDRP and MIRP enforce when their bit 8 is set;
  /// e.g. a popped 64 becomes 1.0.
  /// </summary>
  private void SetMinimumDistance()
  {
    this.state.Gain = FromF26Dot6((int)this.state.Context.Pop());
  }

  /// <summary>
  /// Reached only at the end of a then-branch that was taken. It skips to the matching EIF,
  /// counting nested IF/EIF pairs so that an inner EIF does not end the skip early.
  /// </summary>
  private void Else()
  {
    int depth = 0;
    depth++;
    bool found = false;
    while (this.position <= this.program.GetEnd() && !found)
    {
      Opcode opcode;
      this.SkipInstruction(this.program, out opcode);
      switch (opcode)
      {
        case Opcode.IF:
          depth++;
          break;
        case Opcode.EIF:
          depth--;
          if (depth == 0)
          {
            found = true;
          }
          break;
      }
    }
  }

  /// <summary>
  /// The offset counts from the jump opcode itself, and position already points one byte past it,
  /// hence the −1. E.g. a JMPR at byte 10 with offset 5 sets position to 11 + 4 = 15.
  /// </summary>
  private void JumpRelative()
  {
    int offset = (int)this.state.Context.Pop() - 1;
    this.position += offset;
  }

  /// <summary>
  /// Nothing to do: in normal flow an EIF only marks the end of a block, and If and Else have
  /// already done any skipping.
  /// </summary>
  private void EndIf()
  {
  }

  /// <summary>
  /// Any nonzero value counts as true and the result is pushed as 1 or 0; both operands are popped,
  /// since the non-short-circuit &amp; evaluates both sides.
  /// </summary>
  private void And()
  {
    bool right = !(this.state.Context.Pop() == 0);
    bool result = !(this.state.Context.Pop() == 0) & right;
    this.state.Context.Push(result ? 1 : 0);
  }

  /// <summary>
  /// Both operands are popped before the test, so the stack shrinks by one whatever the values; for
  /// example, 0 and 2.5 push 1.
  /// </summary>
  private void Or()
  {
    double right = this.state.Context.Pop();
    bool left = this.state.Context.Pop() != 0;
    bool rightSet = right != 0;
    this.state.Context.Push(left | rightSet ? 1 : 0);
  }

  /// <summary>
  /// Pushes 1 for a zero operand and 0 for any nonzero operand, including fractional ones such as
  /// 0.5.
  /// </summary>
  private void Not()
  {
    bool value = !(this.state.Context.Pop() == 0);
    this.state.Context.Push(!value ? 1 : 0);
  }

  /// <summary>
  /// Pops a pair count, then for each pair a point number and an argument byte. The high nibble
  /// plus Resolution (plus 16 for opcode 113 or 32 for 114) names the ppem the pair applies to. The
  /// low nibble maps 0..15 to steps −8..−1 and 1..8, skipping zero, and is scaled by 2^(6 −
  /// Precision) in 26.6. E.g. 0x2A, Resolution 9, Precision 3, opcode 93: size 11; at 11 ppem the
  /// step is 2 → 3, × 8 = 24 → 0.375 pixels.
  /// </summary>
  private void DeltaPoint(int opcode)
  {
    int ppem = this.font.GetSizes().GetSize(this.options.GetSizeKey()).GetPixelsPerEm();
    int count = (int)this.state.Context.Pop();
    for (int i = 0; i < count; i++)
    {
      // Stops quietly when fewer than two values remain, even if the count promised more pairs, so
      // a short stack cannot underflow here.
      if (this.state.Context.Count() < 2)
      {
        return;
      }
      int point = (int)this.state.Context.Pop();
      int argument = (int)this.state.Context.Pop();
      // A point outside the Left zone's current points is ignored, but its pair has already been
      // popped, so later pairs stay aligned.
      if (point < this.state.Left.Current().Count)
      {
        int size = (argument & 240) >> 4;
        switch (opcode)
        {
          case 113: size += 16; break;
          case 114: size += 32; break;
        }
        size += this.state.Resolution;
        if (ppem == size)
        {
          argument = (argument & 15) - 8;
          if (argument >= 0)
          {
            argument++;
          }
          argument *= (int)(1L << 6 - this.state.Precision);
          // The shift goes along the freedom direction through BackwardModel, applied to the Left
          // zone, the zone set by SZP0.
          this.state.BackwardModel.MovePoint(this.state.Left.Current(), point, FromF26Dot6(argument));
        }
      }
    }
  }

  /// <summary>
  /// Resolution is the delta base added to each pair's high nibble in DeltaPoint and
  /// DeltaControlValue; the ushort cast keeps only the low 16 bits of the popped value.
  /// </summary>
  private void SetDeltaBase()
  {
    this.state.Resolution = (ushort)this.state.Context.Pop();
  }

  /// <summary>
  /// Precision is the delta shift: each step is 1/2^Precision pixel, so the default-free value 6
  /// gives steps of 1/64 and 0 gives whole pixels.
  /// </summary>
  private void SetDeltaShift()
  {
    this.state.Precision = (ushort)this.state.Context.Pop();
  }

  /// <summary>
  /// Pops the function number, then scans forward to the matching ENDF without running the body,
  /// and records the range in GraphicsState(). end trails position by one instruction, so the
  /// recorded end is the index of the ENDF opcode itself. E.g. with a body at bytes 10..14 and ENDF
  /// at 15, the entry spans 10 to 15. An unterminated definition records nothing.
  /// </summary>
  private void FunctionDefinition()
  {
    int index = (int)this.state.Context.Pop();
    int start = this.position;
    int end = start;
    bool done = false;
    while (this.position <= this.program.GetEnd() && !done)
    {
      Opcode opcode;
      this.SkipInstruction(this.program, out opcode);
      switch (opcode)
      {
        case Opcode.FDEF:
        case Opcode.IDEF:
          // Definitions cannot nest. The exception propagates to Execute, which swallows it, so
          // the whole current run stops there.
          throw new ConfigException();
        case Opcode.ENDF:
          this.GraphicsState().AddEntry(index, new Entry(this.program.GetData(), start, end));
          done = true;
          break;
      }
      end = this.position;
    }
  }

  /// <summary>
  /// Moves position past one instruction and its inline data. NPUSHB skips a count byte plus that
  /// many bytes, NPUSHW a count byte plus twice that many, PUSHB_n n + 1 bytes and PUSHW_n 2(n + 1)
  /// bytes; every other opcode is a single byte.
  /// </summary>
  private void SkipInstruction(Entry code, out Opcode opcode)
  {
    opcode = (Opcode)code[this.position++];
    switch (opcode)
    {
      case Opcode.NPUSHB:
        byte byteCount = this.program[this.position++];
        this.position += byteCount;
        return;
      case Opcode.NPUSHW:
        byte wordCount = this.program[this.position++];
        this.position += wordCount * 2;
        return;
      case Opcode.PUSHB_0:
        this.position++;
        return;
      case Opcode.PUSHB_1:
        this.position += 2;
        return;
      case Opcode.PUSHB_2:
        this.position += 3;
        return;
      case Opcode.PUSHB_3:
        this.position += 4;
        return;
      case Opcode.PUSHB_4:
        this.position += 5;
        return;
      case Opcode.PUSHB_5:
        this.position += 6;
        return;
      case Opcode.PUSHB_6:
        this.position += 7;
        return;
      case Opcode.PUSHB_7:
        this.position += 8;
        return;
      case Opcode.PUSHW_0:
        this.position += 2;
        return;
      case Opcode.PUSHW_1:
        this.position += 4;
        return;
      case Opcode.PUSHW_2:
        this.position += 6;
        return;
      case Opcode.PUSHW_3:
        this.position += 8;
        return;
      case Opcode.PUSHW_4:
        this.position += 10;
        return;
      case Opcode.PUSHW_5:
        this.position += 12;
        return;
      case Opcode.PUSHW_6:
        this.position += 14;
        return;
      case Opcode.PUSHW_7:
        this.position += 16;
        return;
    }
  }

  /// <summary>
  /// Intentionally empty: Execute returns right after calling it, which is what ends a function
  /// body.
  /// </summary>
  private void EndFunction()
  {
  }

  /// <summary>
  /// Reads a count byte and pushes that many following bytes as unsigned values 0..255. It stops
  /// early, without error, if the range ends first.
  /// </summary>
  private void PushBytesCounted()
  {
    byte count = this.program[this.position++];
    for (; count > 0 && this.position <= this.program.GetEnd(); count--)
    {
      this.state.Context.Push(this.program[this.position++]);
    }
  }

  /// <summary>
  /// Each word is two big-endian bytes. The high byte shifted left by 8 is cast to short, so the
  /// sign comes from it: 0xFF, 0x38 gives (short)0xFF00 = −256, plus 56 = −200. The loop needs
  /// position &lt; GetEnd so that both bytes lie inside the range.
  /// </summary>
  private void PushWordsCounted()
  {
    byte count = this.program[this.position++];
    for (; count > 0 && this.position < this.program.GetEnd(); count--)
    {
      double value = (short)(this.program[this.position++] << 8) + this.program[this.position++];
      this.state.Context.Push(value);
    }
  }

  /// <summary>
  /// count is the n of PUSHB_n, so n + 1 bytes are pushed; the range check stops the loop at the
  /// end of the program.
  /// </summary>
  private void PushBytes(int count)
  {
    for (int remaining = count + 1; remaining > 0 && this.position <= this.program.GetEnd(); remaining--)
    {
      this.state.Context.Push(this.program[this.position++]);
    }
  }

  /// <summary>
  /// remaining counts bytes, two per word, so PUSHW_0 reads one word. Each word is sign-extended
  /// the same way as in PushWordsCounted.
  /// </summary>
  private void PushWords(int count)
  {
    for (int remaining = (count + 1) * 2; remaining > 0 && this.position <= this.program.GetEnd(); remaining -= 2)
    {
      double value = (short)(this.program[this.position++] << 8) + this.program[this.position++];
      this.state.Context.Push(value);
    }
  }

  /// <summary>
  /// Pops the selector, then the value. Selectors 1 and 2 map to Phase bits 1 and 2 (1 &lt;&lt;
  /// selector − 1); the bit is cleared when the value is 0 and set for any other value. Other
  /// selectors are ignored. E.g. selector 2 with value 5 sets Phase bit 2.
  /// </summary>
  private void InstructionControl()
  {
    int selector = (int)this.state.Context.Pop();
    int value = (int)this.state.Context.Pop();
    if (selector < 1 || selector > 2)
    {
      return;
    }
    int flag = 1 << selector - 1;
    if (value == 0)
    {
      this.state.Phase &= ~flag;
      return;
    }
    this.state.Phase |= flag;
  }

  /// <summary>
  /// Depth only stores the popped scan type; nothing in this class reads it back.
  /// </summary>
  private void ScanType()
  {
    this.state.Depth = (int)this.state.Context.Pop();
  }

  /// <summary>
  /// Only the low byte is examined: 255 turns IsEnabled on, 0 turns it off, and any other value,
  /// such as 0x1FF &amp; 255 = 255 or 17, either sets it or leaves it unchanged.
  /// </summary>
  private void ScanControl()
  {
    int value = (int)this.state.Context.Pop() & 255;
    if (value == 255)
    {
      this.state.IsEnabled = true;
      return;
    }
    if (value == 0)
    {
      this.state.IsEnabled = false;
      return;
    }
  }

  /// <summary>
  /// Pops two point numbers, the second-pushed one first, and takes the vector from the Centre
  /// point to the Right point. An odd opcode rotates it to (−dy, dx). Coincident points fall back
  /// to (1, 0) with no rotation. When dual is set, Identity gets the direction from original
  /// coordinates and Backward from current ones; otherwise Forward gets it. An out-of-range point
  /// makes the call a no-op after popping.
  /// </summary>
  private void SetVectorToLine(int opcode, bool dual)
  {
    int second = (int)this.state.Context.Pop();
    int first = (int)this.state.Context.Pop();
    if (first >= this.state.Right.Original().Count || second >= this.state.Centre.Original().Count)
    {
      return;
    }
    double dx = 0d;
    double dy = 0d;
    if (dual)
    {
      dx = this.state.Right.Original().X[first] - this.state.Centre.Original().X[second];
      dy = this.state.Right.Original().Y[first] - this.state.Centre.Original().Y[second];
      if (dx == 0d && dy == 0d)
      {
        dx = 1d;
        opcode = 0;
      }
      if ((opcode & 1) != 0)
      {
        double swap = dy;
        dy = dx;
        dx = -swap;
      }
      this.state.Identity.Set(dx, dy);
    }
    dx = this.state.Right.Current().X[first] - this.state.Centre.Current().X[second];
    dy = this.state.Right.Current().Y[first] - this.state.Centre.Current().Y[second];
    if (dx == 0d && dy == 0d)
    {
      dx = 1d;
      opcode = 0;
    }
    if ((opcode & 1) != 0)
    {
      double swap = dy;
      dy = dx;
      dx = -swap;
    }
    if (!dual)
    {
      this.state.Forward.Set(dx, dy);
    }
    else
    {
      this.state.Backward.Set(dx, dy);
    }
    this.UpdateProjections();
  }

  /// <summary>
  /// Builds the reply from selector bits: bit 1 contributes a fixed value and bit 32 adds 4096.
  /// Other bits contribute nothing, so selector 0 pushes 0.
  /// </summary>
  private void GetInfo()
  {
    int result = 0;
    int selector = (int)this.state.Context.Pop();
    if ((selector & 1) != 0)
    {
      result = 35;
    }
    if ((selector & 32) != 0)
    {
      result |= 4096;
    }
    this.state.Context.Push(result);
  }

  /// <summary>
  /// Both operands are 26.6, so their quotient is a plain ratio; multiplying by 64 restores 26.6
  /// and the int cast truncates toward zero. E.g. 128 / 64 → 2 × 64 = 128, which is 2.0 / 1.0 =
  /// 2.0.
  /// </summary>
  private void Divide()
  {
    double divisor = this.state.Context.Pop();
    double result = (int)(this.state.Context.Pop() / divisor * 64d);
    this.state.Context.Push(result);
  }

  /// <summary>
  /// A product of two 26.6 values has 12 fraction bits, and shifting right by 6 returns to 26.6.
  /// E.g. 128 (2.0) × 96 (1.5) = 12288 &gt;&gt; 6 = 192 (3.0). Because the shift is arithmetic,
  /// negative products floor: −1 &gt;&gt; 6 = −1.
  /// </summary>
  private void Multiply()
  {
    double factor = this.state.Context.Pop();
    double result = (int)(this.state.Context.Pop() * factor) >> 6;
    this.state.Context.Push(result);
  }

  private void Negate()
  {
    // Negation is exact on the stored double, so it works the same for plain integers and for 26.6
    // values.
    double value = this.state.Context.Pop();
    this.state.Context.Push(-value);
  }

  /// <summary>
  /// Clearing the low six bits floors a 26.6 value toward negative infinity: 100 &amp; −64 = 64
  /// (1.5625 → 1.0), and −65 &amp; −64 = −128 (−1.015625 → −2.0).
  /// </summary>
  private void Floor()
  {
    int value = (int)this.state.Context.Pop();
    this.state.Context.Push(value & -64);
  }

  private void SetControlValueCutIn()
  {
    // Scale is the control-value cut-in in pixels. MIRP and MIAP fall back to the measured
    // distance when the control value differs from it by more than this.
    this.state.Scale = FromF26Dot6((int)this.state.Context.Pop());
  }

  private void SetSingleWidthCutIn()
  {
    // Offset is the single-width cut-in in pixels, the window within which ApplySingleWidth
    // replaces a distance with Bias.
    this.state.Offset = FromF26Dot6((int)this.state.Context.Pop());
  }

  private void SetSingleWidth()
  {
    // The popped width is in font units, so it is multiplied by the current size's scale, which
    // keeps Bias in the same pixel units as the distances it replaces.
    this.state.Bias = this.state.Context.Pop() * this.font.GetSizes().GetSize(this.options.GetSizeKey()).GetScale();
  }

  /// <summary>
  /// Control values are stored in pixels and pushed in 26.6. An index beyond the table, or any
  /// index when the table is null, reads as 0.
  /// </summary>
  private void ReadControlValue()
  {
    int index = (int)this.state.Context.Pop();
    int count = this.font.GetControlValues() != null ? this.font.GetControlValues().Length : 0;
    if (index >= count)
    {
      this.state.Context.Push(0d);
      return;
    }
    this.state.Context.Push(ToF26Dot6(this.font.GetControlValues()[index]));
  }

  /// <summary>
  /// Mode 0 projects the current position of a Centre-zone point with ForwardModel, and mode 1
  /// projects its original position with Model. An out-of-range point pushes 0. The result is
  /// pushed in 26.6.
  /// </summary>
  private void GetCoordinate(int mode)
  {
    int point = (int)this.state.Context.Pop();
    double value = 0d;
    if (mode == 0)
    {
      if (point >= this.state.Centre.Current().Count)
      {
        value = 0d;
      }
      else
      {
        value = this.state.ForwardModel.Project(this.state.Centre.Current().X[point], this.state.Centre.Current().Y[point]);
      }
    }
    else if (mode == 1)
    {
      if (point < this.state.Centre.Original().Count)
      {
        value = this.state.Model.Project(this.state.Centre.Original().X[point], this.state.Centre.Original().Y[point]);
      }
    }
    int result = ToF26Dot6(value);
    this.state.Context.Push(result);
  }

  private void Duplicate()
  {
    // The value is popped and pushed twice rather than peeked, so DUP on an empty stack fails in
    // Pop, just as any other consumer would.
    double value = this.state.Context.Pop();
    this.state.Context.Push(value);
    this.state.Context.Push(value);
  }

  private void Odd()
  {
    // The value is rounded under the current Mode with zero compensation, and its integer part is
    // then tested. E.g. 96 (1.5) under RoundToGrid → 2 → pushes 0. With rounding off, 1.5 % 2 =
    // 1.5, so any fraction counts as odd.
    double value = FromF26Dot6((int)this.state.Context.Pop());
    double rounded = this.RoundValue(value, 0d);
    this.state.Context.Push(rounded % 2d != 0d ? 1 : 0);
  }

  private void Even()
  {
    // EVEN mirrors Odd on the rounded value; under RoundOff a fractional value pushes 0, because
    // only exact multiples of 2 give a zero remainder.
    double value = FromF26Dot6((int)this.state.Context.Pop());
    double rounded = this.RoundValue(value, 0d);
    this.state.Context.Push(rounded % 2d == 0d ? 1 : 0);
  }

  private void PopValue()
  {
    this.state.Context.Pop();
  }

  private void WriteControlValueFunits()
  {
    // Pops a font-unit value, then an index, and stores the value times the size's scale, so the
    // table stays in pixels. Out-of-range indices, and a null table, are ignored.
    double value = this.state.Context.Pop();
    int index = (int)this.state.Context.Pop();
    int count = this.font.GetControlValues() != null ? this.font.GetControlValues().Length : 0;
    if (index < count)
    {
      this.font.GetControlValues()[index] = value * this.font.GetSizes().GetSize(this.options.GetSizeKey()).GetScale();
    }
  }

  /// <summary>
  /// Works like DeltaPoint but adds the step to a control value in pixels. Opcodes 116 and 117 add
  /// 16 and 32 to the band. There is no short-stack guard here, so a count larger than the pairs on
  /// the stack pops whatever lies below them. Out-of-range indices still consume their pair.
  /// </summary>
  private void DeltaControlValue(int opcode)
  {
    int ppem = this.font.GetSizes().GetSize(this.options.GetSizeKey()).GetPixelsPerEm();
    int count = (int)this.state.Context.Pop();
    int cvtCount = this.font.GetControlValues() != null ? this.font.GetControlValues().Length : 0;
    for (int i = 1; i <= count; i++)
    {
      int index = (int)this.state.Context.Pop();
      int argument = (int)this.state.Context.Pop();
      int size = (argument & 240) >> 4;
      switch (opcode)
      {
        case 116: size += 16; break;
        case 117: size += 32; break;
      }
      size += this.state.Resolution;
      if (ppem == size)
      {
        argument = (argument & 15) - 8;
        if (argument >= 0)
        {
          argument++;
        }
        argument *= 1 << 6 - this.state.Precision;
        if (index < cvtCount)
        {
          this.font.GetControlValues()[index] += FromF26Dot6(argument);
        }
      }
    }
  }

  /// <summary>
  /// Decodes the popped byte with a period of one pixel and then selects SuperRound, so the next
  /// rounding operation uses Energy, Power and Level.
  /// </summary>
  private void SuperRound()
  {
    long value = (long)this.state.Context.Pop();
    this.SetSuperRoundState(1d, value);
    this.state.Mode = CodecProfile.SuperRound;
  }

  /// <summary>
  /// Bits 7–6 choose the period Energy (½, 1 or 2 times gridPeriod, and 3 also gives 1). Bits 5–4
  /// choose the phase Power as 0, ¼, ½ or ¾ of the period. Bits 3–0 give the threshold Level: (n −
  /// 4)/8 of the period, or period − 1/64 when n is 0. E.g. 0x48 → Energy 1, Power 0, Level (8 − 4)
  /// × 0.125 = 0.5.
  /// </summary>
  private void SetSuperRoundState(double gridPeriod, long value)
  {
    switch ((int)(value & 192))
    {
      case 0:
        this.state.Energy = gridPeriod * 0.5;
        break;
      case 64:
        this.state.Energy = gridPeriod;
        break;
      case 128:
        this.state.Energy = gridPeriod * 2d;
        break;
      case 192:
        this.state.Energy = gridPeriod;
        break;
    }
    switch ((int)(value & 48))
    {
      case 0:
        this.state.Power = 0d;
        break;
      case 16:
        this.state.Power = this.state.Energy * 0.25;
        break;
      case 32:
        this.state.Power = this.state.Energy * 0.5;
        break;
      case 48:
        this.state.Power = this.state.Energy * 0.75;
        break;
    }
    if ((value & 15) == 0)
    {
      this.state.Level = this.state.Energy - 1d / 64d;
      return;
    }
    this.state.Level = (((int)(value & 15) - 4) * this.state.Energy) * 0.125;
  }

  /// <summary>
  /// The condition is on top and the offset beneath it. When the jump is taken, JumpRelative pops
  /// the offset; otherwise the offset is popped and dropped, so both paths consume two values.
  /// </summary>
  private void JumpRelativeOnTrue()
  {
    if (this.state.Context.Pop() != 0d)
    {
      this.JumpRelative();
      return;
    }
    this.state.Context.Pop();
  }

  /// <summary>
  /// Same stack layout as JumpRelativeOnTrue, with the test inverted: only an exact 0 jumps.
  /// </summary>
  private void JumpRelativeOnFalse()
  {
    if (this.state.Context.Pop() == 0d)
    {
      this.JumpRelative();
      return;
    }
    this.state.Context.Pop();
  }

  private void RoundOff()
  {
    this.state.Mode = CodecProfile.RoundOff;
  }

  private void RoundUpToGrid()
  {
    this.state.Mode = CodecProfile.RoundUpToGrid;
  }

  private void RoundDownToGrid()
  {
    this.state.Mode = CodecProfile.RoundDownToGrid;
  }

  /// <summary>
  /// Pops the high point number, then the low one, and sets the 1 bit in each Main-zone flag from
  /// low to high inclusive. When low &gt; high, nothing changes.
  /// </summary>
  private void FlipRangeOn()
  {
    for (int high = (int)this.state.Context.Pop(), low = (int)this.state.Context.Pop(); low <= high; low++)
    {
      this.state.Main.Current().Flags[low] |= 1;
    }
  }

  /// <summary>
  /// mode selects a compensation from Coefficients. The value goes from 26.6 to pixels, is rounded
  /// under the current Mode, and comes back to 26.6; e.g. 100 (1.5625) under RoundToGrid → 2.0 →
  /// 128.
  /// </summary>
  private void Round(int mode)
  {
    double value = FromF26Dot6((int)this.state.Context.Pop());
    double rounded = this.RoundValue(value, this.state.Coefficients[mode]);
    this.state.Context.Push(ToF26Dot6(rounded));
  }

  private void WriteControlValuePixels()
  {
    // The popped value is already in pixels as 26.6, so it is only divided by 64 before being
    // stored, unlike WCVTF's font-unit scaling.
    double value = FromF26Dot6((int)this.state.Context.Pop());
    int index = (int)this.state.Context.Pop();
    int count = this.font.GetControlValues() != null ? this.font.GetControlValues().Length : 0;
    if (index < count)
    {
      this.font.GetControlValues()[index] = value;
    }
  }

  private void ClearStack()
  {
    this.state.Context.Clear();
  }

  private void Swap()
  {
    double top = this.state.Context.Pop();
    double next = this.state.Context.Pop();
    this.state.Context.Push(top);
    this.state.Context.Push(next);
  }

  private void StackDepth()
  {
    // The count is taken before the push, so on a stack holding three values DEPTH pushes 3,
    // leaving four.
    this.state.Context.Push(this.state.Context.Count());
  }

  /// <summary>
  /// Axis 0 sets all three vectors to (0, 1), and axis 1 sets them to (1, 0). The transforms are
  /// rebuilt either way, because they cache the vectors and Multiplier.
  /// </summary>
  private void SetVectorsToAxis(int axis)
  {
    switch (axis)
    {
      case 0:
        this.state.Forward.Set(0d, 1d);
        this.state.Backward.Set(0d, 1d);
        this.state.Identity.Set(0d, 1d);
        break;
      case 1:
        this.state.Forward.Set(1d, 0d);
        this.state.Backward.Set(1d, 0d);
        this.state.Identity.Set(1d, 0d);
        break;
    }
    this.UpdateProjections();
  }

  private void SetProjectionVectorToAxis(byte opcode)
  {
    // x is 1 << 14 when the opcode's low bit is set and 0 otherwise, and y takes the other of the
    // two values; e.g. opcode 3 gives (16384, 0) and opcode 2 gives (0, 16384).
    int x = (opcode & 1) << 14;
    int y = x ^ 16384;
    this.state.Backward.Set(x, y);
    this.state.Identity.Set(x, y);
    this.UpdateProjections();
  }

  private void SetFreedomVectorToAxis(byte opcode)
  {
    // Uses the same encoding but changes only Forward, so Backward and Identity keep their values.
    int x = (opcode & 1) << 14;
    int y = x ^ 16384;
    this.state.Forward.Set(x, y);
    this.UpdateProjections();
  }

  /// <summary>
  /// Pops two point numbers and takes the vector from the Centre point to the Right point in
  /// current coordinates. Mode 1 rotates it to (−dy, dx). Both Backward and Identity receive it.
  /// This handler has no bounds check on the point numbers.
  /// </summary>
  private void SetProjectionVectorToLine(int mode)
  {
    int second = (int)this.state.Context.Pop();
    int first = (int)this.state.Context.Pop();
    double dx = this.state.Right.Current().X[first] - this.state.Centre.Current().X[second];
    double dy = this.state.Right.Current().Y[first] - this.state.Centre.Current().Y[second];
    switch (mode)
    {
      case 0:
        this.state.Backward.Set(dx, dy);
        this.state.Identity.Set(dx, dy);
        break;
      case 1:
        double swap = dy;
        dy = dx;
        dx = -swap;
        this.state.Backward.Set(dx, dy);
        this.state.Identity.Set(dx, dy);
        break;
    }
    this.UpdateProjections();
  }

  private void SetFreedomVectorToLine(int opcode)
  {
    // Shares SetVectorToLine with the dual form; passing false sends the result to Forward only,
    // and the odd-opcode rotation still applies.
    this.SetVectorToLine(opcode, false);
  }

  private void SetFreedomVectorToProjection()
  {
    // Copies the current projection vector component by component, which makes Multiplier the
    // vector's squared length in UpdateProjections.
    this.state.Forward.Set(this.state.Backward.GetX(), this.state.Backward.GetY());
    this.UpdateProjections();
  }

  /// <summary>
  /// Pops a0 and a1 (a line in Left), then b0 and b1 (a line in Right), then the target point in
  /// Centre, and writes the intersection point from cross products. When the determinant is near
  /// zero, as with parallel lines, the point goes to the mean of the four endpoints. E.g. A
  /// (0,0)→(2,2) and B (0,2)→(2,0): denominator 8, crossB 4, crossA 0 → (8/8, 8/8) = (1, 1).
  /// </summary>
  private void Intersect()
  {
    int a0 = (int)this.state.Context.Pop();
    int a1 = (int)this.state.Context.Pop();
    int b0 = (int)this.state.Context.Pop();
    int b1 = (int)this.state.Context.Pop();
    int point = (int)this.state.Context.Pop();
    if (a1 >= this.state.Left.Current().Count || a0 >= this.state.Left.Current().Count || b1 >= this.state.Right.Current().Count || b0 >= this.state.Right.Current().Count || point >= this.state.Centre.Current().Count)
    {
      return;
    }
    ChannelSource lineA = this.state.Left.Current();
    ChannelSource lineB = this.state.Right.Current();
    ChannelSource target = this.state.Centre.Current();
    double adx = lineA.X[a1] - lineA.X[a0];
    double ady = lineA.Y[a1] - lineA.Y[a0];
    double bdx = lineB.X[b1] - lineB.X[b0];
    double bdy = lineB.Y[b1] - lineB.Y[b0];
    double denominator = bdx * ady - bdy * adx;
    if (Math.Abs(denominator) <= 9.999999974752427E-07)
    {
      target.X[point] = (lineB.X[b1] + lineB.X[b0] + lineA.X[a1] + lineA.X[a0]) * 0.25;
      target.Y[point] = (lineB.Y[b1] + lineB.Y[b0] + lineA.Y[a1] + lineA.Y[a0]) * 0.25;
    }
    else
    {
      double crossB = lineB.X[b1] * lineB.Y[b0] - lineB.Y[b1] * lineB.X[b0];
      double crossA = lineA.X[a1] * lineA.Y[a0] - lineA.Y[a1] * lineA.X[a0];
      target.X[point] = (crossB * adx - bdx * crossA) / denominator;
      target.Y[point] = (crossB * ady - bdy * crossA) / denominator;
    }
    // The result is written directly rather than through a transform, so both touch flags are set
    // here by hand for IUP to honour.
    target.TouchedX[point] = true;
    target.TouchedY[point] = true;
  }

  /// <summary>
  /// Rotates the top three values: with a, b and c pushed in that order, the stack then reads b, c,
  /// a from the bottom, so a comes to the top.
  /// </summary>
  private void Roll()
  {
    double first = this.state.Context.Pop();
    double second = this.state.Context.Pop();
    double third = this.state.Context.Pop();
    this.state.Context.Push(second);
    this.state.Context.Push(first);
    this.state.Context.Push(third);
  }

  private void Max()
  {
    // The two operands are symmetric, so the order of the pops does not matter; only one value is
    // pushed back.
    double first = this.state.Context.Pop();
    double second = this.state.Context.Pop();
    this.state.Context.Push(Math.Max(first, second));
  }

  private void Min()
  {
    double first = this.state.Context.Pop();
    double second = this.state.Context.Pop();
    this.state.Context.Push(Math.Min(first, second));
  }

  /// <summary>
  /// Repeats Width times, the loop count from SLOOP. Each pass pops a Right-zone point and moves it
  /// along the freedom direction by minus its projected distance from StepA in Left, so that
  /// distance becomes zero. Width is reset to 1 afterwards; a Width of 0 or less pops nothing.
  /// </summary>
  private void AlignToReference()
  {
    while (this.state.Width > 0)
    {
      int point = (int)this.state.Context.Pop();
      double distance = this.state.ForwardModel.Project(this.state.Right.Current().X[point] - this.state.Left.Current().X[this.state.StepA], this.state.Right.Current().Y[point] - this.state.Left.Current().Y[this.state.StepA]);
      this.state.BackwardModel.MovePoint(this.state.Right.Current(), point, -distance);
      this.state.Width--;
    }
    this.state.Width = 1;
  }

  private void RoundToDoubleGrid()
  {
    this.state.Mode = CodecProfile.RoundToDoubleGrid;
  }

  private void SetReferencePoint0()
  {
    // StepA, StepB and StepC are reference points 0, 1 and 2. The move instructions read them and
    // also rewrite them after every move.
    this.state.StepA = (int)this.state.Context.Pop();
  }

  private void SetReferencePoint1()
  {
    this.state.StepB = (int)this.state.Context.Pop();
  }

  private void SetReferencePoint2()
  {
    this.state.StepC = (int)this.state.Context.Pop();
  }

  /// <summary>
  /// Left is zone pointer 0, and HeadLength keeps the raw zone number so that
  /// MoveIndirectAbsolutePoint can detect zone 0. GetZone throws for other numbers before either
  /// field changes.
  /// </summary>
  private void SetZonePointer0()
  {
    int zone = (int)this.state.Context.Pop();
    this.state.Left = this.GetZone(zone);
    this.state.HeadLength = (ushort)zone;
  }

  private void SetZonePointer1()
  {
    int zone = (int)this.state.Context.Pop();
    this.state.Right = this.GetZone(zone);
    this.state.TailLength = (ushort)zone;
  }

  private void SetZonePointer2()
  {
    int zone = (int)this.state.Context.Pop();
    this.state.Centre = this.GetZone(zone);
    this.state.Stride = (ushort)zone;
  }

  /// <summary>
  /// Zone 0 is Cache and zone 1 is Main; any other value throws ArgumentOutOfRangeException.
  /// </summary>
  private Buffer3 GetZone(int zone)
  {
    switch (zone)
    {
      case 0:
        return this.state.Cache;
      case 1:
        return this.state.Main;
      default:
        throw new ArgumentOutOfRangeException(ResourceStrings.GetString(-1405643381));
    }
  }

  /// <summary>
  /// Sets all three zone pointers and their stored numbers at once. Unlike the single setters, an
  /// invalid zone number is ignored rather than thrown on.
  /// </summary>
  private void SetZonePointers()
  {
    int zone = (int)this.state.Context.Pop();
    switch (zone)
    {
      case 0:
        this.state.Left = this.state.Cache;
        break;
      case 1:
        this.state.Left = this.state.Main;
        break;
      default:
        return;
    }
    this.state.Right = this.state.Left;
    this.state.Centre = this.state.Left;
    this.state.HeadLength = (ushort)zone;
    this.state.TailLength = (ushort)zone;
    this.state.Stride = (ushort)zone;
  }

  private void SetLoop()
  {
    // Width is the repeat count that ALIGNRP, IP, SHP and SHPIX consume; each of them puts it back
    // to 1 after use.
    this.state.Width = (int)this.state.Context.Pop();
  }

  /// <summary>
  /// Moves a Centre point along the freedom direction until its projection equals the popped 26.6
  /// value; e.g. a projection of 3.0 with a value of 320 (5.0) moves it by 2.0. Points beyond
  /// X.Length are skipped after both pops.
  /// </summary>
  private void SetCoordinateFromStack()
  {
    double value = FromF26Dot6((int)this.state.Context.Pop());
    int point = (int)this.state.Context.Pop();
    if (point >= this.state.Centre.Current().X.Length)
    {
      return;
    }
    double current = this.state.ForwardModel.Project(this.state.Centre.Current().X[point], this.state.Centre.Current().Y[point]);
    this.state.BackwardModel.MovePoint(this.state.Centre.Current(), point, value - current);
  }

  private void ShiftPointByPixels()
  {
    // The distance is in 26.6 and is split by the freedom vector's components, so the points move
    // along Forward by that amount scaled by the vector's length.
    double distance = FromF26Dot6((int)this.state.Context.Pop());
    this.ShiftPoints(distance * this.state.Forward.GetX(), distance * this.state.Forward.GetY());
  }

  /// <summary>
  /// For each of Width Centre points, keeps the point's relative position between StepB (Left) and
  /// StepC (Right): the ratio comes from original projections and is applied to current ones. E.g.
  /// originals 0 and 10 with the point at 4 give ratio 0.4; currents 0 and 12 give a target of 4.8.
  /// If the references' original projections coincide, the point stays but is still popped.
  /// </summary>
  private void InterpolatePoint()
  {
    while (this.state.Width > 0)
    {
      int point = (int)this.state.Context.Pop();
      double originalPoint = this.state.Model.Project(this.state.Centre.Original().X[point], this.state.Centre.Original().Y[point]);
      double originalFirst = this.state.Model.Project(this.state.Left.Original().X[this.state.StepB], this.state.Left.Original().Y[this.state.StepB]);
      double originalSecond = this.state.Model.Project(this.state.Right.Original().X[this.state.StepC], this.state.Right.Original().Y[this.state.StepC]);
      double currentPoint = this.state.ForwardModel.Project(this.state.Centre.Current().X[point], this.state.Centre.Current().Y[point]);
      double currentFirst = this.state.ForwardModel.Project(this.state.Left.Current().X[this.state.StepB], this.state.Left.Current().Y[this.state.StepB]);
      double currentSecond = this.state.ForwardModel.Project(this.state.Right.Current().X[this.state.StepC], this.state.Right.Current().Y[this.state.StepC]);
      if (originalFirst != originalSecond)
      {
        double range = originalSecond - originalFirst;
        double ratio = (originalPoint - originalFirst) / range;
        double target = currentFirst + (currentSecond - currentFirst) * ratio;
        this.state.BackwardModel.MovePoint(this.state.Centre.Current(), point, target - currentPoint);
      }
      this.state.Width--;
    }
    this.state.Width = 1;
  }

  /// <summary>
  /// For each contour in Centre, finds the touched points on the chosen axis: axis 1 uses X with
  /// TouchedX, and axis 0 uses Y with TouchedY. Untouched runs between consecutive touched points
  /// are interpolated between them, and the wrap-around parts before the first and after the last
  /// are interpolated between last and first. A contour with one touched point is shifted by that
  /// point's displacement; one with none is left as it is.
  /// </summary>
  private void InterpolateUntouchedPoints(int axis)
  {
    ChannelSource current = this.state.Centre.Current();
    ChannelSource original = this.state.Centre.Original();
    bool[] touched = (axis == 1) ? current.TouchedX : current.TouchedY;
    int start = 0;
    for (int contour = 0; contour < this.state.Centre.Current().ContourCount; contour++)
    {
      // ContourEnds holds each contour's inclusive last index, and the next contour begins at end
      // + 1, set at the bottom of the loop.
      int end = current.ContourEnds[contour];
      int previous = -1;
      int searchFrom = start;
      int first = -1;
      int last = -1;
      bool found;
      do
      {
        int next;
        found = FindTouched(searchFrom, end, touched, out next);
        if (found)
        {
          if (first == -1)
          {
            first = next;
          }
          last = next;
          // A run only exists when the touched points are not adjacent; e.g. touched points 3 and
          // 7 interpolate 4..6, while 3 and 4 do nothing.
          if (previous != -1 && next - previous - 1 > 0)
          {
            InterpolateRange(axis, original, current, previous, next, previous + 1, next - 1);
          }
          previous = next;
          searchFrom = previous + 1;
        }
      }
      while (found);
      if (first != -1 && last != -1)
      {
        if (first != last)
        {
          if (start != first)
          {
            InterpolateRange(axis, original, current, first, last, start, first - 1);
          }
          if (end != last)
          {
            InterpolateRange(axis, original, current, first, last, last + 1, end);
          }
        }
        else
        {
          // Here previous is the single touched point, and every other point in the contour gets
          // its displacement.
          double originalValue = (axis == 1) ? original.X[previous] : original.Y[previous];
          double shift = ((axis == 1) ? current.X[previous] : current.Y[previous]) - originalValue;
          for (int point = start; point <= end; point++)
          {
            if (point != previous)
            {
              switch (axis)
              {
                case 0: current.Y[point] += shift; break;
                case 1: current.X[point] += shift; break;
              }
            }
          }
        }
      }
      start = end + 1;
    }
  }

  /// <summary>
  /// Mode 0 replicates the displacement of StepC in Right, and mode 1 that of StepB in Left. The
  /// zone and reference outputs are not used further here.
  /// </summary>
  private void ShiftPoint(int mode)
  {
    double dx;
    double dy;
    Buffer3 zone;
    int reference;
    this.ComputeDisplacement(mode, out dx, out dy, out zone, out reference);
    this.ShiftPoints(dx, dy);
  }

  /// <summary>
  /// Pops Width point numbers from Centre. On each axis where the freedom vector is nonzero, it
  /// adds dx or dy and marks the point touched, so IUP leaves it fixed. Width is reset to 1.
  /// </summary>
  private void ShiftPoints(double dx, double dy)
  {
    for (int i = 0; i < this.state.Width; i++)
    {
      int point = (int)this.state.Context.Pop();
      if (this.state.Forward.GetX() != 0d)
      {
        this.state.Centre.Current().X[point] += dx;
        this.state.Centre.Current().TouchedX[point] = true;
      }
      if (this.state.Forward.GetY() != 0d)
      {
        this.state.Centre.Current().Y[point] += dy;
        this.state.Centre.Current().TouchedY[point] = true;
      }
    }
    this.state.Width = 1;
  }

  /// <summary>
  /// The reference's displacement is projected onto the projection vector and divided by
  /// Multiplier, the dot product of projection and freedom, so that a move along Forward reproduces
  /// that projected amount.
  /// </summary>
  private void ComputeDisplacement(int mode, out double dx, out double dy, out Buffer3 zone, out int reference)
  {
    if (mode == 0)
    {
      zone = this.state.Right;
      reference = this.state.StepC;
    }
    else
    {
      zone = this.state.Left;
      reference = this.state.StepB;
    }
    double distance = this.state.ForwardModel.Project(zone.Current().X[reference] - zone.Original().X[reference], zone.Current().Y[reference] - zone.Original().Y[reference]);
    dx = distance * this.state.Forward.GetX() / this.state.Multiplier;
    dy = distance * this.state.Forward.GetY() / this.state.Multiplier;
  }

  /// <summary>
  /// Mode 1 rounds the Left point's projected position under the current Mode with Coefficients[0]
  /// and moves it by the difference. Mode 0 passes a zero distance to MovePoint. Both modes make
  /// the point StepA and StepB.
  /// </summary>
  private void MoveDirectAbsolutePoint(int mode)
  {
    int point = (int)this.state.Context.Pop();
    double distance = 0d;
    if (mode != 0 && mode == 1)
    {
      distance = this.state.ForwardModel.Project(this.state.Left.Current().X[point], this.state.Left.Current().Y[point]);
      distance = this.RoundValue(distance, this.state.Coefficients[0]) - distance;
    }
    this.state.BackwardModel.MovePoint(this.state.Left.Current(), point, distance);
    this.state.StepA = point;
    this.state.StepB = point;
  }

  /// <summary>
  /// Pops a control-value index, then a point. The control value in pixels is the wanted distance
  /// from StepA, after single-width adjustment. An invalid index skips the move but still updates
  /// the reference points below.
  /// </summary>
  private void MoveIndirectRelativePoint(int flags)
  {
    int point;
    double distance;
    double originalDistance;
    double rounded;
    double difference;
    int index = (int)this.state.Context.Pop();
    point = (int)this.state.Context.Pop();
    int count = this.font.GetControlValues() != null ? this.font.GetControlValues().Length : 0;
    if (index >= 0 && index < count)
    {
      distance = this.font.GetControlValues()[index];
      this.ApplySingleWidth(ref distance);
      // When zone pointer 1 is zone 0, the point is first placed at that distance from StepA along
      // the freedom vector, in both original and current coordinates, so the measurements below
      // start from there.
      if (this.state.TailLength == 0)
      {
        this.state.Right.Original().X[point] = this.state.Left.Original().X[this.state.StepA] + distance * this.state.Forward.GetX();
        this.state.Right.Original().Y[point] = this.state.Left.Original().Y[this.state.StepA] + distance * this.state.Forward.GetY();
        this.state.Right.Current().X[point] = this.state.Right.Original().X[point];
        this.state.Right.Current().Y[point] = this.state.Right.Original().Y[point];
      }
      double currentDistance = this.state.ForwardModel.Project(this.state.Right.Current().X[point] - this.state.Left.Current().X[this.state.StepA], this.state.Right.Current().Y[point] - this.state.Left.Current().Y[this.state.StepA]);
      originalDistance = this.state.Model.Project(this.state.Right.Original().X[point] - this.state.Left.Original().X[this.state.StepA], this.state.Right.Original().Y[point] - this.state.Left.Original().Y[this.state.StepA]);
      // With IsActive set, the control value takes the sign of the original distance; e.g. an
      // original of −3 with a value of 2 gives −2. A zero original distance leaves it as it is.
      if (this.state.IsActive && originalDistance != 0d)
      {
        if ((originalDistance < 0d && distance > 0d) || (originalDistance > 0d && distance < 0d))
        {
          distance = -distance;
        }
      }
      if ((flags & 4) != 0)
      {
        difference = distance - originalDistance;
        if (difference < 0d)
        {
          difference = -difference;
        }
        // This is the cut-in: with Scale 1.0, a control value of 3.0 and an original distance of
        // 1.5 differ by 1.5, so 1.5 is used before rounding.
        if (difference > this.state.Scale)
        {
          distance = originalDistance;
        }
        rounded = this.RoundValue(distance, this.state.Coefficients[flags & 3]);
      }
      else
      {
        rounded = NoRound(distance, this.state.Coefficients[flags & 3]);
      }
      // The minimum distance keeps the original's sign: with Gain 1.0 and an original of −0.3
      // rounded to 0, 0 > −1, so −1 is used.
      if ((flags & 8) != 0)
      {
        if (originalDistance >= 0d)
        {
          if (rounded < this.state.Gain)
          {
            rounded = this.state.Gain;
          }
        }
        else if (rounded > -this.state.Gain)
        {
          rounded = -this.state.Gain;
        }
      }
      // Moving by target minus current distance makes the projected distance from StepA equal
      // rounded, whatever the point's current place.
      this.state.BackwardModel.MovePoint(this.state.Right.Current(), point, rounded - currentDistance);
    }
    this.state.StepB = this.state.StepA;
    this.state.StepC = point;
    if ((flags & 16) != 0)
    {
      this.state.StepA = point;
    }
  }

  /// <summary>
  /// Measures the original distance from StepA with Model, applies single width, optionally rounds
  /// (bit 4) and enforces Gain (bit 8), then moves the Right point so its current projected
  /// distance matches. E.g. original 2.3 under RoundToGrid → 2.0; if the current distance is 2.6,
  /// the point moves by −0.6.
  /// </summary>
  private void MoveDirectRelativePoint(int flags)
  {
    int point = (int)this.state.Context.Pop();
    double originalDistance = this.state.Model.Project(this.state.Right.Original().X[point] - this.state.Left.Original().X[this.state.StepA], this.state.Right.Original().Y[point] - this.state.Left.Original().Y[this.state.StepA]);
    this.ApplySingleWidth(ref originalDistance);
    double rounded = 0d;
    if ((flags & 4) != 0)
    {
      rounded = this.RoundValue(originalDistance, this.state.Coefficients[flags & 3]);
    }
    else
    {
      rounded = NoRound(originalDistance, this.state.Coefficients[flags & 3]);
    }
    if ((flags & 8) != 0)
    {
      if (originalDistance >= 0d)
      {
        if (rounded < this.state.Gain)
        {
          rounded = this.state.Gain;
        }
      }
      else if (rounded > -this.state.Gain)
      {
        rounded = -this.state.Gain;
      }
    }
    double currentDistance = this.state.ForwardModel.Project(this.state.Right.Current().X[point] - this.state.Left.Current().X[this.state.StepA], this.state.Right.Current().Y[point] - this.state.Left.Current().Y[this.state.StepA]);
    this.state.BackwardModel.MovePoint(this.state.Right.Current(), point, rounded - currentDistance);
    // StepB takes the old StepA and StepC the moved point, so a following IP or SHP works relative
    // to this pair; bit 16 also moves StepA onto the point.
    this.state.StepB = this.state.StepA;
    this.state.StepC = point;
    if ((flags & 16) != 0)
    {
      this.state.StepA = point;
    }
  }

  /// <summary>
  /// Pops a control-value index, then a point. In zone 0 (HeadLength 0) the point's original and
  /// current coordinates become the control value times the freedom components. With bit 1 set, a
  /// value further than Scale from the current projection is replaced by that projection and then
  /// rounded with zero compensation. The point is moved so its projection equals the result.
  /// </summary>
  private void MoveIndirectAbsolutePoint(int flags)
  {
    int point;
    double distance;
    int index;
    double current;
    double cutIn = this.state.Scale;
    index = (int)this.state.Context.Pop();
    point = (int)this.state.Context.Pop();
    int count = this.font.GetControlValues() != null ? this.font.GetControlValues().Length : 0;
    if (index >= 0 && index < count)
    {
      distance = this.font.GetControlValues()[index];
      if (this.state.HeadLength == 0)
      {
        this.state.Left.Original().X[point] = distance * this.state.Forward.GetX();
        this.state.Left.Original().Y[point] = distance * this.state.Forward.GetY();
        this.state.Left.Current().X[point] = this.state.Left.Original().X[point];
        this.state.Left.Current().Y[point] = this.state.Left.Original().Y[point];
      }
      current = this.state.ForwardModel.Project(this.state.Left.Current().X[point], this.state.Left.Current().Y[point]);
      if ((flags & 1) != 0)
      {
        double difference = distance - current;
        if (difference < 0d)
        {
          difference *= -1d;
        }
        if (difference > cutIn)
        {
          distance = current;
        }
        distance = this.RoundValue(distance, 0d);
      }
      this.state.BackwardModel.MovePoint(this.state.Left.Current(), point, distance - current);
    }
    // Both StepA and StepB become the point even when the index was invalid and nothing moved.
    this.state.StepA = point;
    this.state.StepB = point;
  }

  /// <summary>
  /// Pops a 26.6 distance, then a point. In zone 0 the point is first placed at StepA's original
  /// position and offset by the distance in original coordinates. It is then moved so its projected
  /// distance from StepA equals the distance, with no rounding or minimum applied.
  /// </summary>
  private void MoveStackIndirectRelativePoint(int flags)
  {
    double distance = FromF26Dot6((int)this.state.Context.Pop());
    int point = (int)this.state.Context.Pop();
    if (this.state.TailLength == 0)
    {
      this.state.Right.Original().X[point] = this.state.Left.Original().X[this.state.StepA];
      this.state.Right.Original().Y[point] = this.state.Left.Original().Y[this.state.StepA];
      this.state.BackwardModel.MoveOriginalPoint(this.state.Right.Original(), point, distance);
      this.state.Right.Current().X[point] = this.state.Right.Original().X[point];
      this.state.Right.Current().Y[point] = this.state.Right.Original().Y[point];
    }
    double current = this.state.ForwardModel.Project(this.state.Right.Current().X[point] - this.state.Left.Current().X[this.state.StepA], this.state.Right.Current().Y[point] - this.state.Left.Current().Y[this.state.StepA]);
    this.state.BackwardModel.MovePoint(this.state.Right.Current(), point, distance - current);
    this.state.StepB = this.state.StepA;
    this.state.StepC = point;
    if ((flags & 1) != 0)
    {
      this.state.StepA = point;
    }
  }

  private void CopyIndex()
  {
    // Copies the element that PeekAt addresses at index − 1 after the index itself is popped; the
    // copied element stays where it was.
    int index = (int)this.state.Context.Pop();
    this.state.Context.Push(this.state.Context.PeekAt(index - 1));
  }

  private void MoveIndex()
  {
    // A zero or negative index only consumes the index; otherwise the addressed element is taken
    // out of its place and reinserted at position 0 of the stack.
    int index = (int)this.state.Context.Pop();
    if (index > 0)
    {
      int value = (int)this.state.Context.PeekAt(index - 1);
      this.state.Context.MoveRange(index - 1, index - 2, index - 1);
      this.state.Context.Insert(0, value);
    }
  }

  private void RoundToGrid()
  {
    this.state.Mode = CodecProfile.RoundToGrid;
  }

  private void RoundToHalfGrid()
  {
    this.state.Mode = CodecProfile.RoundToHalfGrid;
  }

  private void Add()
  {
    double right = this.state.Context.Pop();
    double left = this.state.Context.Pop();
    this.state.Context.Push(left + right);
  }

  private void Subtract()
  {
    double right = this.state.Context.Pop();
    double left = this.state.Context.Pop();
    this.state.Context.Push(left - right);
  }

  private void Absolute()
  {
    double value = this.state.Context.Pop();
    this.state.Context.Push(Math.Abs(value));
  }

  /// <summary>
  /// Pops two point numbers. Mode 0 measures current coordinates with ForwardModel, and mode 1
  /// measures original coordinates with Model. The result is the Left point (second popped) minus
  /// the Right point (first popped), pushed in 26.6.
  /// </summary>
  private void MeasureDistance(int mode)
  {
    int first = (int)this.state.Context.Pop();
    int second = (int)this.state.Context.Pop();
    double distance = 0d;
    switch (mode)
    {
      case 0:
        distance = this.state.ForwardModel.Project(this.state.Left.Current().X[second] - this.state.Right.Current().X[first], this.state.Left.Current().Y[second] - this.state.Right.Current().Y[first]);
        break;
      case 1:
      default:
        distance = this.state.Model.Project(this.state.Left.Original().X[second] - this.state.Right.Original().X[first], this.state.Left.Original().Y[second] - this.state.Right.Original().Y[first]);
        break;
    }
    this.state.Context.Push(ToF26Dot6(distance));
  }

  private void GetProjectionVector()
  {
    // Pushes x, then y, of the projection vector in 2.14, so y is on top; e.g. 0.5 becomes 8192.
    this.state.Context.Push(ToF2Dot14(this.state.Backward.GetX()));
    this.state.Context.Push(ToF2Dot14(this.state.Backward.GetY()));
  }

  private void GetFreedomVector()
  {
    this.state.Context.Push(ToF2Dot14(this.state.Forward.GetX()));
    this.state.Context.Push(ToF2Dot14(this.state.Forward.GetY()));
  }

  /// <summary>
  /// y is on top, so it is popped first. The values are stored as given, with no 2.14 conversion,
  /// and go to both Backward and Identity.
  /// </summary>
  private void SetProjectionVectorFromStack()
  {
    double y = this.state.Context.Pop();
    double x = this.state.Context.Pop();
    this.state.Backward.Set(x, y);
    this.state.Identity.Set(x, y);
    this.UpdateProjections();
  }

  private void SetFreedomVectorFromStack()
  {
    double y = this.state.Context.Pop();
    double x = this.state.Context.Pop();
    this.state.Forward.Set(x, y);
    this.UpdateProjections();
  }

  /// <summary>
  /// For each point from..to on the axis, a point whose original lies strictly between the two
  /// references' originals is interpolated linearly. Any other point is shifted by the displacement
  /// of the nearer reference, and ties go to last. E.g. references 0→0 and 10→20: a point at 5
  /// becomes 10, and a point at 12 is nearer 10 and becomes 22.
  /// </summary>
  private static void InterpolateRange(int axis, ChannelSource original, ChannelSource current, int first, int last, int from, int to)
  {
    double originalFirst = axis == 1 ? original.X[first] : original.Y[first];
    double originalLast = axis == 1 ? original.X[last] : original.Y[last];
    double currentFirst = axis == 1 ? current.X[first] : current.Y[first];
    double currentLast = axis == 1 ? current.X[last] : current.Y[last];
    for (int point = from; point <= to; point++)
    {
      double value = (axis == 1) ? original.X[point] : original.Y[point];
      double result = 0d;
      if ((originalLast > originalFirst && value > originalFirst && value < originalLast) || (originalLast < originalFirst && value > originalLast && value < originalFirst))
      {
        double range = originalLast - originalFirst;
        double ratio = (value - originalFirst) / range;
        result = currentFirst + (currentLast - currentFirst) * ratio;
      }
      else
      {
        double toFirst = Math.Abs(value - originalFirst);
        double toLast = Math.Abs(originalLast - value);
        double shift = (toFirst < toLast) ? currentFirst - originalFirst : currentLast - originalLast;
        result = value + shift;
      }
      switch (axis)
      {
        case 0: current.Y[point] = result; break;
        case 1: current.X[point] = result; break;
      }
    }
  }

  /// <summary>
  /// Returns the first touched index in from..to inclusive, or false with −1 when the range has
  /// none or from &gt; to.
  /// </summary>
  private static bool FindTouched(int from, int to, bool[] touched, out int found)
  {
    for (int point = from; point <= to; point++)
    {
      if (touched[point])
      {
        found = point;
        return true;
      }
    }
    found = -1;
    return false;
  }

  /// <summary>
  /// When the distance is within Offset of Bias, it is replaced by Bias with the distance's sign.
  /// E.g. with Bias 1.0 and Offset 0.25, 0.9 → 1.0; −0.9 gives |−1.9| ≥ 0.25 and is unchanged.
  /// </summary>
  private void ApplySingleWidth(ref double distance)
  {
    if (this.IsWithinSingleWidthCutIn(distance))
    {
      if (distance >= 0d)
      {
        distance = this.state.Bias;
      }
      else
      {
        distance = -this.state.Bias;
      }
    }
  }

  private bool IsWithinSingleWidthCutIn(double distance)
  {
    return Math.Abs(distance - this.state.Bias) < this.state.Offset;
  }

  /// <summary>
  /// Multiplier is the dot product of the projection and freedom vectors; values below about 0.01
  /// in magnitude become 1, which keeps the divisions that use it bounded. ForwardModel is built
  /// from Backward, Model from Identity and BackwardModel from Forward. A component exactly equal
  /// to 1 picks an axis-specific transform, and anything else picks VectorTransform.
  /// </summary>
  private void UpdateProjections()
  {
    this.state.Multiplier = this.state.Backward.GetX() * this.state.Forward.GetX() + this.state.Backward.GetY() * this.state.Forward.GetY();
    if (Math.Abs(this.state.Multiplier) < 0.009999999776482582d)
    {
      this.state.Multiplier = 1d;
    }
    if (this.state.Backward.GetX() == 1d)
    {
      this.state.ForwardModel = new ScaledTransform(this.state.Multiplier);
    }
    else if (this.state.Backward.GetY() == 1d)
    {
      this.state.ForwardModel = new VerticalTransform(this.state.Multiplier);
    }
    else
    {
      this.state.ForwardModel = new VectorTransform(this.state.Backward, this.state.Multiplier);
    }
    if (this.state.Identity.GetX() == 1d)
    {
      this.state.Model = new ScaledTransform(this.state.Multiplier);
    }
    else if (this.state.Identity.GetY() == 1d)
    {
      this.state.Model = new VerticalTransform(this.state.Multiplier);
    }
    else
    {
      this.state.Model = new VectorTransform(this.state.Identity, this.state.Multiplier);
    }
    if (this.state.Forward.GetX() == 1d)
    {
      this.state.BackwardModel = new ScaledTransform(this.state.Multiplier);
    }
    else if (this.state.Forward.GetY() == 1d)
    {
      this.state.BackwardModel = new VerticalTransform(this.state.Multiplier);
    }
    else
    {
      this.state.BackwardModel = new VectorTransform(this.state.Forward, this.state.Multiplier);
    }
  }

  /// <summary>
  /// Dispatches on Mode. RoundOff, and any mode not listed, return the value unchanged through
  /// NoRound. Only SuperRoundValue uses compensation.
  /// </summary>
  private double RoundValue(double value, double compensation)
  {
    switch (this.state.Mode)
    {
      case CodecProfile.RoundToGrid:
        return this.RoundToGridValue(value, compensation);
      case CodecProfile.SuperRound:
      case CodecProfile.SuperRound45:
        return this.SuperRoundValue(value, compensation);
      case CodecProfile.RoundToHalfGrid:
        // Puts the value on the nearest half with the same integer part: 1.2 → 1.5, 2.9 → 2.5,
        // −1.2 → −1.5.
        if (value >= 0)
        {
          return Math.Floor(value) + 0.5;
        }
        return -(Math.Floor(-value) + 0.5);
      case CodecProfile.RoundToDoubleGrid:
        if (value >= 0)
        {
          // Rounds to the nearest half, with quarters going away from zero: 1.3 → round(2.6) = 3 →
          // 1.5, and 1.25 → 1.5.
          return Math.Round(value * 2d, MidpointRounding.AwayFromZero) * 0.5;
        }
        return -(Math.Round(-value * 2d, MidpointRounding.AwayFromZero) * 0.5);
      case CodecProfile.RoundDownToGrid:
        if (value >= 0)
        {
          // Truncates toward zero on both sides: 1.7 → 1 and −1.7 → −1.
          return Math.Floor(value);
        }
        return -Math.Floor(-value);
      case CodecProfile.RoundUpToGrid:
        if (value >= 0)
        {
          // Rounds away from zero on both sides: 1.2 → 2 and −1.2 → −2.
          return Math.Ceiling(value);
        }
        return -Math.Ceiling(-value);
    }
    return NoRound(value, compensation);
  }

  /// <summary>
  /// Adds Level − Power (and compensation), truncates to a multiple of Energy, then adds Power
  /// back; negative values go through the mirrored path. A result that crosses zero is clamped to
  /// ±Power. E.g. with Energy 1, Power 0 and Level 0.5: 1.4 → 1.9 → 1, and 1.6 → 2.1 → 2.
  /// </summary>
  private double SuperRoundValue(double value, double compensation)
  {
    double result = 0d;
    if (value >= 0)
    {
      result = value + this.state.Level - this.state.Power + compensation;
      result = Math.Truncate(result / this.state.Energy) * this.state.Energy;
      result += this.state.Power;
      if (result < 0d)
      {
        result = this.state.Power;
      }
    }
    else
    {
      result = -value - this.state.Power + this.state.Level;
      result = -(float)Math.Truncate(result / this.state.Energy) * this.state.Energy;
      result -= this.state.Power;
      if (result > 0d)
      {
        result = -this.state.Power;
      }
    }
    return result;
  }

  /// <summary>
  /// Rounds to the nearest pixel with halves going away from zero: 2.5 → 3 and −2.5 → −3.
  /// compensation is not applied.
  /// </summary>
  private double RoundToGridValue(double value, double compensation)
  {
    double result = 0d;
    if (value >= 0d)
    {
      result = Math.Round(value, MidpointRounding.AwayFromZero);
      if (result < 0d)
      {
        result = 0d;
      }
    }
    else
    {
      result = -Math.Round(-value, MidpointRounding.AwayFromZero);
      if (result > 0d)
      {
        result = 0d;
      }
    }
    return result;
  }

  /// <summary>
  /// Used for RoundOff and for moves without the rounding bit; it keeps the RoundValue signature so
  /// callers can switch between the two freely.
  /// </summary>
  private static double NoRound(double value, double compensation)
  {
    return value;
  }

  private static int ToF26Dot6(double value)
  {
    // Halves go away from zero: 1.5 → 96, and −0.5/64 → −1.
    return (int)Math.Round(value * 64d, MidpointRounding.AwayFromZero);
  }

  private static double FromF26Dot6(int value)
  {
    // Exact for every int, since 64 is a power of two; e.g. 96 → 1.5.
    return value / 64d;
  }

  private static int ToF2Dot14(double value)
  {
    // Scales by 2^14 and rounds halves away from zero: 0.7071 → round(11585.2) = 11585, and 1.0 →
    // 16384.
    return (short)Math.Round(value * 16384d, MidpointRounding.AwayFromZero);
  }
}
