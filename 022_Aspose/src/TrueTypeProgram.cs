/// <summary>
/// Pairs a byte reader over instruction data with a glyph source and a render state, and names the
/// instruction bytes it knows. The constructors chain inward: a byte array is wrapped in a
/// ByteArrayReader, and a missing render state becomes a new RenderState. The Canvas form reads its
/// bytes from the Tags of the canvas source and then stores the canvas as head.
/// </summary>
internal sealed class TrueTypeProgram
{
	internal RenderState options;

	private ByteArrayReader data;

	/// <summary>
	/// Starts at 0, and none of the constructors changes it.
	/// </summary>
	private int instructionPointer;

	private Canvas head;

	private ChannelMap2 lookup = new ChannelMap2();

	private CodestreamSource glyph;

	public TrueTypeProgram(byte[] a_data, CodestreamSource a_fnt)
		: this(new ByteArrayReader(a_data), a_fnt)
	{
	}

	public TrueTypeProgram(ByteArrayReader a_data, CodestreamSource a_glyph)
		: this(a_data, a_glyph, new RenderState())
	{
	}

	public TrueTypeProgram(ByteArrayReader a_data, CodestreamSource a_glyph, RenderState a_dravivio)
	{
		data = a_data;
		glyph = a_glyph;
		options = a_dravivio;
	}

	public TrueTypeProgram(Canvas a_head, CodestreamSource a_glyph, RenderState a_dravivio)
		: this(new ByteArrayReader(((PathData)a_head.GetSource()).Tags), a_glyph, a_dravivio)
	{
		head = a_head;
	}

	/// <summary>
	/// Values follow the TrueType instruction byte codes. The members are not in numeric order, so
	/// rely on their values, not their positions. A byte with no named member still casts to this
	/// enum without error.
	/// </summary>
	internal enum TrueTypeOpcode : byte
	{
		SVTCA0 = 0,
		SVTCA1 = 1,
		SPVTL_0 = 6,
		SPVTL_1 = 7,
		SPVFS = 10,
		GPV = 12,
		SFVTPV = 14,
		SRP0 = 16,
		SRP1 = 17,
		SRP2 = 18,
		RTG = 24,
		ELSE = 27,
		SCVTCI = 29,
		IDEF = 137,
		DUP = 32,
		POP = 33,
		SWAP = 35,
		CINDEX = 37,
		CALL = 43,
		MDAP0 = 46,
		MDAP1 = 47,
		FDEF = 44,
		ENDF = 45,
		IUP_0 = 48,
		IUP_1 = 49,
		IP = 57,
		MSIRP_0 = 58,
		MSIRP_1 = 59,
		ALIGNRP = 60,
		MIAP0 = 62,
		MIAP1 = 63,
		NPUSHB = 64,
		NPUSHW = 65,
		WS = 66,
		RS = 67,
		WCVTP = 68,
		RCVT = 69,
		SCFS = 72,
		MD_0 = 73,
		MD_1 = 74,
		MPPEM = 75,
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
		ADD = 96,
		SUB = 97,
		DIV = 98,
		MUL = 99,
		ABS = 100,
		NEG = 101,
		ROUND1 = 104,
		ROUND2 = 105,
		ROUND3 = 106,
		ROUND4 = 107,
		WCVTF = 112,
		SCANCTRL = 133,
		ROLL = 138,
		SCANTYPE = 141,
		/// <summary>
		/// In the TrueType encoding the low three bits give the count minus one, so PUSHB_0 (176)
		/// pushes one byte and PUSHB_7 (183) pushes eight.
		/// </summary>
		PUSHB_0 = 176,
		PUSHB_1 = 177,
		PUSHB_2 = 178,
		PUSHB_3 = 179,
		PUSHB_4 = 180,
		PUSHB_5 = 181,
		PUSHB_6 = 182,
		PUSHB_7 = 183,
		PUSHW_0 = 184,
		PUSHW_1 = 185,
		PUSHW_2 = 186,
		PUSHW_3 = 187,
		PUSHW_4 = 188,
		PUSHW_5 = 189,
		PUSHW_6 = 190,
		PUSHW_7 = 191,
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
		MIRP_31 = 255
	}
}
