/*
 * Decodes symbols from an adaptive multi-symbol arithmetic-coded stream, keeping the coder state
 * in lowValue, rangeValue and bitCount and pulling refill bits from the BitStreamReader3 passed at
 * construction. DecodeSymbol does the core work: it walks a cumulative distribution to find the
 * symbol whose slice holds the current code value, shrinks and renormalizes the state, and then,
 * unless a flag in the image info is set, moves that distribution toward the decoded symbol.
 * ReadBool decodes one even-odds bit through DecodeSymbol, and ReadLiteralBits chains such bits
 * into an integer. The constructor does not touch the coder state, so it starts at zero and must
 * be filled through its setters before the first decode.
 */
using System;
using SelneNo.FileFormats.Avif;

/// <summary>
/// One instance carries the coder state for one stream; every decode call reads and rewrites
/// lowValue, rangeValue and bitCount, so calls on the same instance must follow the order in which
/// the symbols were coded.
/// </summary>
internal sealed class ArithmeticDecoder
{
	/// <summary>
	/// Read by DecodeSymbol only to fetch the flag that switches distribution adaptation on or off.
	/// </summary>
	private readonly AvifImage image;
	private readonly BitStreamReader tileReader;
	/// <summary>
	/// Supplies the fresh bits that DecodeSymbol shifts into rangeValue each time it renormalizes.
	/// </summary>
	private readonly BitStreamReader3 reader;

	/// <summary>
	/// Static, so a single flag is shared by every decoder instance, and setting it through one
	/// instance is seen by all.
	/// </summary>
	private static bool initialized;

	private int[][][] volume001;
	/// <summary>
	/// Bits still expected from the reader. Each renormalization subtracts the full shift even when
	/// fewer bits were read, so this can drop below zero; DecodeSymbol clamps the read count to
	/// zero in that case.
	/// </summary>
	private int bitCount;
	/// <summary>
	/// In DecodeSymbol this holds the current interval size: it is scaled by the symbol
	/// probabilities and, after each decode, shifted left until its top set bit is bit 15, keeping
	/// it in 32768..65535 between calls.
	/// </summary>
	private long lowValue;
	/// <summary>
	/// In DecodeSymbol this holds the code value that is compared against each candidate split
	/// point. Refill bits are XORed into a run of ones when it is renormalized, so the new bits
	/// land in it inverted.
	/// </summary>
	private long rangeValue;

	/// <summary>
	/// In this class the arrays below are touched only by their get and set pairs. A getter hands
	/// out the stored reference itself, so writes through it change the array every other holder
	/// sees. DecodeSymbol adapts whatever distribution array it is given in place.
	/// </summary>
	private int[][][] volume005;
	private int[][] matrix006;
	private int[][] matrix007;
	private int[][] matrix008;
	private int[][] matrix009;
	private int[] vector010;
	private int[][] matrix011;
	private int[][] matrix012;
	private int[][] matrix013;
	private int[][] matrix014;
	private int[][] matrix015;
	private int[][] matrix016;
	private int[][] matrix017;
	private int[][] matrix018;
	private int[][] matrix019;
	private int[][] matrix020;
	private int[][] matrix021;
	private int[][] matrix022;
	private int[] vector023;
	private int[][] matrix024;
	private int[][] matrix025;
	private int[][] matrix026;
	private int[][] matrix027;
	private int[][] matrix028;
	private int[][] matrix029;
	private int[][] matrix030;
	private int[][] matrix031;
	private int[][] matrix032;
	private int[][] matrix033;
	private int[][] matrix034;
	private int[][] matrix035;
	private int[][][] volume036;
	private int[][][] volume037;
	private int[][][] volume038;
	private int[][] matrix039;
	private int[][][] volume040;
	private int[][][] volume041;
	private int[][][] volume042;
	private int[][][] volume043;
	private int[][][][] cube044;
	private int[][][] volume045;
	private int[][][][] cube046;
	private int[][][] volume047;
	private int[][][] volume048;
	private int[][] matrix049;
	private int[][] matrix050;
	private int[][] matrix051;
	private int[][] matrix052;
	private int[][] matrix053;
	private int[][] matrix054;
	private int[][] matrix055;
	private int[][] matrix056;
	private int[][] matrix057;
	private int[][] matrix058;
	private int[][] matrix059;
	private int[][] matrix060;
	private int[][] matrix061;
	private int[][] matrix062;
	private int[][] matrix063;
	private int[][] matrix064;
	private int[][] matrix065;
	private int[] vector066;
	private int[] vector067;
	private int[][] matrix068;
	private int[][][] volume069;
	private int[][][] volume070;
	private int[][] matrix071;
	private int[] vector072;
	private int[][] matrix073;
	private int[][] matrix074;
	private int[][] matrix075;
	private int[][] matrix076;
	private int[] vector077;
	private int[][][] volume078;
	private int[][] matrix079;
	private int[][] matrix080;
	private int[][] matrix081;
	private int[][] matrix082;
	private int[][] matrix083;
	private int[][] matrix084;
	private int[][] matrix085;
	private int[] vector086;
	private int[] vector087;
	private int[] vector088;
	private int[][][] volume089;
	private int[][][] volume090;
	private int[][][] volume091;
	private int[][][] volume092;
	private int[][][] volume093;
	private int[][][] volume094;
	private int[][] matrix095;
	private int[][] matrix096;
	private int[][][][] cube097;
	private int[][][] volume098;
	private int[][][][] cube099;
	private int[][][][] cube100;
	private int[][][][] cube101;
	private int[][] matrix102;
	private int[][] matrix103;
	private int[][] matrix104;
	private int[][] matrix105;
	private int[] vector106;
	private int[][] matrix107;
	private int[][] matrix108;
	private int[][] matrix109;
	private int[][] matrix110;
	private int[][] matrix111;
	private int[][] matrix112;
	private int[][] matrix113;
	private int[][] matrix114;
	private int[][] matrix115;
	private int[][] matrix116;
	private int[][] matrix117;
	private int[][] matrix118;
	private int[] vector119;
	private int[][] matrix120;
	private int[][] matrix121;
	private int[][] matrix122;
	private int[][] matrix123;
	private int[][] matrix124;
	private int[][] matrix125;
	private int[][] matrix126;
	private int[][] matrix127;
	private int[][] matrix128;
	private int[][] matrix129;
	private int[][] matrix130;
	private int[][] matrix131;
	private int[][][] volume132;
	private int[][][] volume133;
	private int[][][] volume134;
	private int[][] matrix135;
	private int[][][] volume136;
	private int[][][] volume137;
	private int[][][] volume138;
	private int[][][] volume139;
	private int[][][][] cube140;
	private int[][][] volume141;
	private int[][][][] cube142;
	private int[][][] volume143;
	private int[][][] volume144;
	private int[][] matrix145;
	private int[][] matrix146;
	private int[][] matrix147;
	private int[][] matrix148;
	private int[][] matrix149;
	private int[][] matrix150;
	private int[][] matrix151;
	private int[][] matrix152;
	private int[][] matrix153;
	private int[][] matrix154;
	private int[][] matrix155;
	private int[][] matrix156;
	private int[][] matrix157;
	private int[][] matrix158;
	private int[][] matrix159;
	private int[][] matrix160;
	private int[][] matrix161;
	private int[] vector162;
	private int[] vector163;
	private int[][] matrix164;
	private int[][][] volume165;
	private int[][][] volume166;
	private int[][] matrix167;
	private int[] vector168;
	private int[][] matrix169;
	private int[][] matrix170;
	private int[][] matrix171;
	private int[][] matrix172;
	private int[] vector173;
	private int[][][] volume174;
	private int[][] matrix175;
	private int[][] matrix176;
	private int[][] matrix177;
	private int[][] matrix178;
	private int[][] matrix179;
	private int[][] matrix180;
	private int[][] matrix181;
	private int[] vector182;
	private int[] vector183;
	private int[] vector184;
	private int[][][] volume185;
	private int[][][] volume186;
	private int[][][] volume187;
	private int[][][] volume188;
	private int[][][] volume189;
	private int[][][] volume190;
	private int[][] matrix191;
	private int[][] matrix192;
	private int[][][][] cube193;
	private int[][][] volume194;
	private int[][][][] cube195;
	private int[][][][] cube196;
	private int[][][][] cube197;

	/// <summary>
	/// Only stores the three references. The coder state fields and all arrays stay at their
	/// defaults (zero or null) until a caller sets them.
	/// </summary>
	public ArithmeticDecoder(AvifImage tile, BitStreamReader tileDecoder, BitStreamReader3 data)
	{
		this.image = tile;
		this.tileReader = tileDecoder;
		this.reader = data;
	}

	/// <summary>
	/// Reads the static flag shared by all instances.
	/// </summary>
	public static bool GetInitialized()
	{
		return ArithmeticDecoder.initialized;
	}

	/// <summary>
	/// Writes the static flag shared by all instances; there is no locking around it.
	/// </summary>
	public static void SetInitialized(bool value)
	{
		ArithmeticDecoder.initialized = value;
	}

	/// <summary>
	/// The getters and setters below store and return array references as they are, without
	/// copying, checking lengths or guarding against null.
	/// </summary>
	public int[][][] GetVolume001()
	{
		return this.volume001;
	}

	public void SetVolume001(int[][][] value)
	{
		this.volume001 = value;
	}

	/// <summary>
	/// Current bits-remaining count, which may be negative once the reader has run past the bits it
	/// was said to have.
	/// </summary>
	public int GetBitCount()
	{
		return this.bitCount;
	}

	/// <summary>
	/// Sets the bits-remaining count that DecodeSymbol uses to cap each refill read.
	/// </summary>
	public void SetBitCount(int value)
	{
		this.bitCount = value;
	}

	/// <summary>
	/// Current interval size; DecodeSymbol reads this at the start of every search.
	/// </summary>
	public long GetLowValue()
	{
		return this.lowValue;
	}

	/// <summary>
	/// The interval size should be in 32768..65535 before a decode. At zero, FloorLog2 in
	/// DecodeSymbol would be asked for the log of zero.
	/// </summary>
	public void SetLowValue(long value)
	{
		this.lowValue = value;
	}

	/// <summary>
	/// Current code value compared against split points in DecodeSymbol.
	/// </summary>
	public long GetRangeValue()
	{
		return this.rangeValue;
	}

	/// <summary>
	/// Sets the code value, which must hold the initial stream bits before the first decode.
	/// </summary>
	public void SetRangeValue(long value)
	{
		this.rangeValue = value;
	}

	public int[][][] GetVolume005()
	{
		return this.volume005;
	}

	public void SetVolume005(int[][][] value)
	{
		this.volume005 = value;
	}

	public int[][] GetMatrix006()
	{
		return this.matrix006;
	}

	public void SetMatrix006(int[][] value)
	{
		this.matrix006 = value;
	}

	public int[][] GetMatrix007()
	{
		return this.matrix007;
	}

	public void SetMatrix007(int[][] value)
	{
		this.matrix007 = value;
	}

	public int[][] GetMatrix008()
	{
		return this.matrix008;
	}

	public void SetMatrix008(int[][] value)
	{
		this.matrix008 = value;
	}

	public int[][] GetMatrix009()
	{
		return this.matrix009;
	}

	public void SetMatrix009(int[][] value)
	{
		this.matrix009 = value;
	}

	public int[] GetVector010()
	{
		return this.vector010;
	}

	public void SetVector010(int[] value)
	{
		this.vector010 = value;
	}

	public int[][] GetMatrix011()
	{
		return this.matrix011;
	}

	public void SetMatrix011(int[][] value)
	{
		this.matrix011 = value;
	}

	public int[][] GetMatrix012()
	{
		return this.matrix012;
	}

	public void SetMatrix012(int[][] value)
	{
		this.matrix012 = value;
	}

	public int[][] GetMatrix013()
	{
		return this.matrix013;
	}

	public void SetMatrix013(int[][] value)
	{
		this.matrix013 = value;
	}

	public int[][] GetMatrix014()
	{
		return this.matrix014;
	}

	public void SetMatrix014(int[][] value)
	{
		this.matrix014 = value;
	}

	public int[][] GetMatrix015()
	{
		return this.matrix015;
	}

	public void SetMatrix015(int[][] value)
	{
		this.matrix015 = value;
	}

	public int[][] GetMatrix016()
	{
		return this.matrix016;
	}

	public void SetMatrix016(int[][] value)
	{
		this.matrix016 = value;
	}

	public int[][] GetMatrix017()
	{
		return this.matrix017;
	}

	public void SetMatrix017(int[][] value)
	{
		this.matrix017 = value;
	}

	public int[][] GetMatrix018()
	{
		return this.matrix018;
	}

	public void SetMatrix018(int[][] value)
	{
		this.matrix018 = value;
	}

	public int[][] GetMatrix019()
	{
		return this.matrix019;
	}

	public void SetMatrix019(int[][] value)
	{
		this.matrix019 = value;
	}

	public int[][] GetMatrix020()
	{
		return this.matrix020;
	}

	public void SetMatrix020(int[][] value)
	{
		this.matrix020 = value;
	}

	public int[][] GetMatrix021()
	{
		return this.matrix021;
	}

	public void SetMatrix021(int[][] value)
	{
		this.matrix021 = value;
	}

	public int[][] GetMatrix022()
	{
		return this.matrix022;
	}

	public void SetMatrix022(int[][] value)
	{
		this.matrix022 = value;
	}

	public int[] GetVector023()
	{
		return this.vector023;
	}

	public void SetVector023(int[] value)
	{
		this.vector023 = value;
	}

	public int[][] GetMatrix024()
	{
		return this.matrix024;
	}

	public void SetMatrix024(int[][] value)
	{
		this.matrix024 = value;
	}

	public int[][] GetMatrix025()
	{
		return this.matrix025;
	}

	public void SetMatrix025(int[][] value)
	{
		this.matrix025 = value;
	}

	public int[][] GetMatrix026()
	{
		return this.matrix026;
	}

	public void SetMatrix026(int[][] value)
	{
		this.matrix026 = value;
	}

	public int[][] GetMatrix027()
	{
		return this.matrix027;
	}

	public void SetMatrix027(int[][] value)
	{
		this.matrix027 = value;
	}

	public int[][] GetMatrix028()
	{
		return this.matrix028;
	}

	public void SetMatrix028(int[][] value)
	{
		this.matrix028 = value;
	}

	public int[][] GetMatrix029()
	{
		return this.matrix029;
	}

	public void SetMatrix029(int[][] value)
	{
		this.matrix029 = value;
	}

	public int[][] GetMatrix030()
	{
		return this.matrix030;
	}

	public void SetMatrix030(int[][] value)
	{
		this.matrix030 = value;
	}

	public int[][] GetMatrix031()
	{
		return this.matrix031;
	}

	public void SetMatrix031(int[][] value)
	{
		this.matrix031 = value;
	}

	public int[][] GetMatrix032()
	{
		return this.matrix032;
	}

	public void SetMatrix032(int[][] value)
	{
		this.matrix032 = value;
	}

	public int[][] GetMatrix033()
	{
		return this.matrix033;
	}

	public void SetMatrix033(int[][] value)
	{
		this.matrix033 = value;
	}

	public int[][] GetMatrix034()
	{
		return this.matrix034;
	}

	public void SetMatrix034(int[][] value)
	{
		this.matrix034 = value;
	}

	public int[][] GetMatrix035()
	{
		return this.matrix035;
	}

	public void SetMatrix035(int[][] value)
	{
		this.matrix035 = value;
	}

	public int[][][] GetVolume036()
	{
		return this.volume036;
	}

	public void SetVolume036(int[][][] value)
	{
		this.volume036 = value;
	}

	public int[][][] GetVolume037()
	{
		return this.volume037;
	}

	public void SetVolume037(int[][][] value)
	{
		this.volume037 = value;
	}

	public int[][][] GetVolume038()
	{
		return this.volume038;
	}

	public void SetVolume038(int[][][] value)
	{
		this.volume038 = value;
	}

	public int[][] GetMatrix039()
	{
		return this.matrix039;
	}

	public void SetMatrix039(int[][] value)
	{
		this.matrix039 = value;
	}

	public int[][][] GetVolume040()
	{
		return this.volume040;
	}

	public void SetVolume040(int[][][] value)
	{
		this.volume040 = value;
	}

	public int[][][] GetVolume041()
	{
		return this.volume041;
	}

	public void SetVolume041(int[][][] value)
	{
		this.volume041 = value;
	}

	public int[][][] GetVolume042()
	{
		return this.volume042;
	}

	public void SetVolume042(int[][][] value)
	{
		this.volume042 = value;
	}

	public int[][][] GetVolume043()
	{
		return this.volume043;
	}

	public void SetVolume043(int[][][] value)
	{
		this.volume043 = value;
	}

	public int[][][][] GetCube044()
	{
		return this.cube044;
	}

	public void SetCube044(int[][][][] value)
	{
		this.cube044 = value;
	}

	public int[][][] GetVolume045()
	{
		return this.volume045;
	}

	public void SetVolume045(int[][][] value)
	{
		this.volume045 = value;
	}

	public int[][][][] GetCube046()
	{
		return this.cube046;
	}

	public void SetCube046(int[][][][] value)
	{
		this.cube046 = value;
	}

	public int[][][] GetVolume047()
	{
		return this.volume047;
	}

	public void SetVolume047(int[][][] value)
	{
		this.volume047 = value;
	}

	public int[][][] GetVolume048()
	{
		return this.volume048;
	}

	public void SetVolume048(int[][][] value)
	{
		this.volume048 = value;
	}

	public int[][] GetMatrix049()
	{
		return this.matrix049;
	}

	public void SetMatrix049(int[][] value)
	{
		this.matrix049 = value;
	}

	public int[][] GetMatrix050()
	{
		return this.matrix050;
	}

	public void SetMatrix050(int[][] value)
	{
		this.matrix050 = value;
	}

	public int[][] GetMatrix051()
	{
		return this.matrix051;
	}

	public void SetMatrix051(int[][] value)
	{
		this.matrix051 = value;
	}

	public int[][] GetMatrix052()
	{
		return this.matrix052;
	}

	public void SetMatrix052(int[][] value)
	{
		this.matrix052 = value;
	}

	public int[][] GetMatrix053()
	{
		return this.matrix053;
	}

	public void SetMatrix053(int[][] value)
	{
		this.matrix053 = value;
	}

	public int[][] GetMatrix054()
	{
		return this.matrix054;
	}

	public void SetMatrix054(int[][] value)
	{
		this.matrix054 = value;
	}

	public int[][] GetMatrix055()
	{
		return this.matrix055;
	}

	public void SetMatrix055(int[][] value)
	{
		this.matrix055 = value;
	}

	public int[][] GetMatrix056()
	{
		return this.matrix056;
	}

	public void SetMatrix056(int[][] value)
	{
		this.matrix056 = value;
	}

	public int[][] GetMatrix057()
	{
		return this.matrix057;
	}

	public void SetMatrix057(int[][] value)
	{
		this.matrix057 = value;
	}

	public int[][] GetMatrix058()
	{
		return this.matrix058;
	}

	public void SetMatrix058(int[][] value)
	{
		this.matrix058 = value;
	}

	public int[][] GetMatrix059()
	{
		return this.matrix059;
	}

	public void SetMatrix059(int[][] value)
	{
		this.matrix059 = value;
	}

	public int[][] GetMatrix060()
	{
		return this.matrix060;
	}

	public void SetMatrix060(int[][] value)
	{
		this.matrix060 = value;
	}

	public int[][] GetMatrix061()
	{
		return this.matrix061;
	}

	public void SetMatrix061(int[][] value)
	{
		this.matrix061 = value;
	}

	public int[][] GetMatrix062()
	{
		return this.matrix062;
	}

	public void SetMatrix062(int[][] value)
	{
		this.matrix062 = value;
	}

	public int[][] GetMatrix063()
	{
		return this.matrix063;
	}

	public void SetMatrix063(int[][] value)
	{
		this.matrix063 = value;
	}

	public int[][] GetMatrix064()
	{
		return this.matrix064;
	}

	public void SetMatrix064(int[][] value)
	{
		this.matrix064 = value;
	}

	public int[][] GetMatrix065()
	{
		return this.matrix065;
	}

	public void SetMatrix065(int[][] value)
	{
		this.matrix065 = value;
	}

	public int[] GetVector066()
	{
		return this.vector066;
	}

	public void SetVector066(int[] value)
	{
		this.vector066 = value;
	}

	public int[] GetVector067()
	{
		return this.vector067;
	}

	public void SetVector067(int[] value)
	{
		this.vector067 = value;
	}

	public int[][] GetMatrix068()
	{
		return this.matrix068;
	}

	public void SetMatrix068(int[][] value)
	{
		this.matrix068 = value;
	}

	public int[][][] GetVolume069()
	{
		return this.volume069;
	}

	public void SetVolume069(int[][][] value)
	{
		this.volume069 = value;
	}

	public int[][][] GetVolume070()
	{
		return this.volume070;
	}

	public void SetVolume070(int[][][] value)
	{
		this.volume070 = value;
	}

	public int[][] GetMatrix071()
	{
		return this.matrix071;
	}

	public void SetMatrix071(int[][] value)
	{
		this.matrix071 = value;
	}

	public int[] GetVector072()
	{
		return this.vector072;
	}

	public void SetVector072(int[] value)
	{
		this.vector072 = value;
	}

	public int[][] GetMatrix073()
	{
		return this.matrix073;
	}

	public void SetMatrix073(int[][] value)
	{
		this.matrix073 = value;
	}

	public int[][] GetMatrix074()
	{
		return this.matrix074;
	}

	public void SetMatrix074(int[][] value)
	{
		this.matrix074 = value;
	}

	public int[][] GetMatrix075()
	{
		return this.matrix075;
	}

	public void SetMatrix075(int[][] value)
	{
		this.matrix075 = value;
	}

	public int[][] GetMatrix076()
	{
		return this.matrix076;
	}

	public void SetMatrix076(int[][] value)
	{
		this.matrix076 = value;
	}

	public int[] GetVector077()
	{
		return this.vector077;
	}

	public void SetVector077(int[] value)
	{
		this.vector077 = value;
	}

	public int[][][] GetVolume078()
	{
		return this.volume078;
	}

	public void SetVolume078(int[][][] value)
	{
		this.volume078 = value;
	}

	public int[][] GetMatrix079()
	{
		return this.matrix079;
	}

	public void SetMatrix079(int[][] value)
	{
		this.matrix079 = value;
	}

	public int[][] GetMatrix080()
	{
		return this.matrix080;
	}

	public void SetMatrix080(int[][] value)
	{
		this.matrix080 = value;
	}

	public int[][] GetMatrix081()
	{
		return this.matrix081;
	}

	public void SetMatrix081(int[][] value)
	{
		this.matrix081 = value;
	}

	public int[][] GetMatrix082()
	{
		return this.matrix082;
	}

	public void SetMatrix082(int[][] value)
	{
		this.matrix082 = value;
	}

	public int[][] GetMatrix083()
	{
		return this.matrix083;
	}

	public void SetMatrix083(int[][] value)
	{
		this.matrix083 = value;
	}

	public int[][] GetMatrix084()
	{
		return this.matrix084;
	}

	public void SetMatrix084(int[][] value)
	{
		this.matrix084 = value;
	}

	public int[][] GetMatrix085()
	{
		return this.matrix085;
	}

	public void SetMatrix085(int[][] value)
	{
		this.matrix085 = value;
	}

	public int[] GetVector086()
	{
		return this.vector086;
	}

	public void SetVector086(int[] value)
	{
		this.vector086 = value;
	}

	public int[] GetVector087()
	{
		return this.vector087;
	}

	public void SetVector087(int[] value)
	{
		this.vector087 = value;
	}

	public int[] GetVector088()
	{
		return this.vector088;
	}

	public void SetVector088(int[] value)
	{
		this.vector088 = value;
	}

	public int[][][] GetVolume089()
	{
		return this.volume089;
	}

	public void SetVolume089(int[][][] value)
	{
		this.volume089 = value;
	}

	public int[][][] GetVolume090()
	{
		return this.volume090;
	}

	public void SetVolume090(int[][][] value)
	{
		this.volume090 = value;
	}

	public int[][][] GetVolume091()
	{
		return this.volume091;
	}

	public void SetVolume091(int[][][] value)
	{
		this.volume091 = value;
	}

	public int[][][] GetVolume092()
	{
		return this.volume092;
	}

	public void SetVolume092(int[][][] value)
	{
		this.volume092 = value;
	}

	public int[][][] GetVolume093()
	{
		return this.volume093;
	}

	public void SetVolume093(int[][][] value)
	{
		this.volume093 = value;
	}

	public int[][][] GetVolume094()
	{
		return this.volume094;
	}

	public void SetVolume094(int[][][] value)
	{
		this.volume094 = value;
	}

	public int[][] GetMatrix095()
	{
		return this.matrix095;
	}

	public void SetMatrix095(int[][] value)
	{
		this.matrix095 = value;
	}

	public int[][] GetMatrix096()
	{
		return this.matrix096;
	}

	public void SetMatrix096(int[][] value)
	{
		this.matrix096 = value;
	}

	public int[][][][] GetCube097()
	{
		return this.cube097;
	}

	public void SetCube097(int[][][][] value)
	{
		this.cube097 = value;
	}

	public int[][][] GetVolume098()
	{
		return this.volume098;
	}

	public void SetVolume098(int[][][] value)
	{
		this.volume098 = value;
	}

	public int[][][][] GetCube099()
	{
		return this.cube099;
	}

	public void SetCube099(int[][][][] value)
	{
		this.cube099 = value;
	}

	public int[][][][] GetCube100()
	{
		return this.cube100;
	}

	public void SetCube100(int[][][][] value)
	{
		this.cube100 = value;
	}

	public int[][][][] GetCube101()
	{
		return this.cube101;
	}

	public void SetCube101(int[][][][] value)
	{
		this.cube101 = value;
	}

	public int[][] GetMatrix102()
	{
		return this.matrix102;
	}

	public void SetMatrix102(int[][] value)
	{
		this.matrix102 = value;
	}

	public int[][] GetMatrix103()
	{
		return this.matrix103;
	}

	public void SetMatrix103(int[][] value)
	{
		this.matrix103 = value;
	}

	public int[][] GetMatrix104()
	{
		return this.matrix104;
	}

	public void SetMatrix104(int[][] value)
	{
		this.matrix104 = value;
	}

	public int[][] GetMatrix105()
	{
		return this.matrix105;
	}

	public void SetMatrix105(int[][] value)
	{
		this.matrix105 = value;
	}

	public int[] GetVector106()
	{
		return this.vector106;
	}

	public void SetVector106(int[] value)
	{
		this.vector106 = value;
	}

	public int[][] GetMatrix107()
	{
		return this.matrix107;
	}

	public void SetMatrix107(int[][] value)
	{
		this.matrix107 = value;
	}

	public int[][] GetMatrix108()
	{
		return this.matrix108;
	}

	public void SetMatrix108(int[][] value)
	{
		this.matrix108 = value;
	}

	public int[][] GetMatrix109()
	{
		return this.matrix109;
	}

	public void SetMatrix109(int[][] value)
	{
		this.matrix109 = value;
	}

	public int[][] GetMatrix110()
	{
		return this.matrix110;
	}

	public void SetMatrix110(int[][] value)
	{
		this.matrix110 = value;
	}

	public int[][] GetMatrix111()
	{
		return this.matrix111;
	}

	public void SetMatrix111(int[][] value)
	{
		this.matrix111 = value;
	}

	public int[][] GetMatrix112()
	{
		return this.matrix112;
	}

	public void SetMatrix112(int[][] value)
	{
		this.matrix112 = value;
	}

	public int[][] GetMatrix113()
	{
		return this.matrix113;
	}

	public void SetMatrix113(int[][] value)
	{
		this.matrix113 = value;
	}

	public int[][] GetMatrix114()
	{
		return this.matrix114;
	}

	public void SetMatrix114(int[][] value)
	{
		this.matrix114 = value;
	}

	public int[][] GetMatrix115()
	{
		return this.matrix115;
	}

	public void SetMatrix115(int[][] value)
	{
		this.matrix115 = value;
	}

	public int[][] GetMatrix116()
	{
		return this.matrix116;
	}

	public void SetMatrix116(int[][] value)
	{
		this.matrix116 = value;
	}

	public int[][] GetMatrix117()
	{
		return this.matrix117;
	}

	public void SetMatrix117(int[][] value)
	{
		this.matrix117 = value;
	}

	public int[][] GetMatrix118()
	{
		return this.matrix118;
	}

	public void SetMatrix118(int[][] value)
	{
		this.matrix118 = value;
	}

	public int[] GetVector119()
	{
		return this.vector119;
	}

	public void SetVector119(int[] value)
	{
		this.vector119 = value;
	}

	public int[][] GetMatrix120()
	{
		return this.matrix120;
	}

	public void SetMatrix120(int[][] value)
	{
		this.matrix120 = value;
	}

	public int[][] GetMatrix121()
	{
		return this.matrix121;
	}

	public void SetMatrix121(int[][] value)
	{
		this.matrix121 = value;
	}

	public int[][] GetMatrix122()
	{
		return this.matrix122;
	}

	public void SetMatrix122(int[][] value)
	{
		this.matrix122 = value;
	}

	public int[][] GetMatrix123()
	{
		return this.matrix123;
	}

	public void SetMatrix123(int[][] value)
	{
		this.matrix123 = value;
	}

	public int[][] GetMatrix124()
	{
		return this.matrix124;
	}

	public void SetMatrix124(int[][] value)
	{
		this.matrix124 = value;
	}

	public int[][] GetMatrix125()
	{
		return this.matrix125;
	}

	public void SetMatrix125(int[][] value)
	{
		this.matrix125 = value;
	}

	public int[][] GetMatrix126()
	{
		return this.matrix126;
	}

	public void SetMatrix126(int[][] value)
	{
		this.matrix126 = value;
	}

	public int[][] GetMatrix127()
	{
		return this.matrix127;
	}

	public void SetMatrix127(int[][] value)
	{
		this.matrix127 = value;
	}

	public int[][] GetMatrix128()
	{
		return this.matrix128;
	}

	public void SetMatrix128(int[][] value)
	{
		this.matrix128 = value;
	}

	public int[][] GetMatrix129()
	{
		return this.matrix129;
	}

	public void SetMatrix129(int[][] value)
	{
		this.matrix129 = value;
	}

	public int[][] GetMatrix130()
	{
		return this.matrix130;
	}

	public void SetMatrix130(int[][] value)
	{
		this.matrix130 = value;
	}

	public int[][] GetMatrix131()
	{
		return this.matrix131;
	}

	public void SetMatrix131(int[][] value)
	{
		this.matrix131 = value;
	}

	public int[][][] GetVolume132()
	{
		return this.volume132;
	}

	public void SetVolume132(int[][][] value)
	{
		this.volume132 = value;
	}

	public int[][][] GetVolume133()
	{
		return this.volume133;
	}

	public void SetVolume133(int[][][] value)
	{
		this.volume133 = value;
	}

	public int[][][] GetVolume134()
	{
		return this.volume134;
	}

	public void SetVolume134(int[][][] value)
	{
		this.volume134 = value;
	}

	public int[][] GetMatrix135()
	{
		return this.matrix135;
	}

	public void SetMatrix135(int[][] value)
	{
		this.matrix135 = value;
	}

	public int[][][] GetVolume136()
	{
		return this.volume136;
	}

	public void SetVolume136(int[][][] value)
	{
		this.volume136 = value;
	}

	public int[][][] GetVolume137()
	{
		return this.volume137;
	}

	public void SetVolume137(int[][][] value)
	{
		this.volume137 = value;
	}

	public int[][][] GetVolume138()
	{
		return this.volume138;
	}

	public void SetVolume138(int[][][] value)
	{
		this.volume138 = value;
	}

	public int[][][] GetVolume139()
	{
		return this.volume139;
	}

	public void SetVolume139(int[][][] value)
	{
		this.volume139 = value;
	}

	public int[][][][] GetCube140()
	{
		return this.cube140;
	}

	public void SetCube140(int[][][][] value)
	{
		this.cube140 = value;
	}

	public int[][][] GetVolume141()
	{
		return this.volume141;
	}

	public void SetVolume141(int[][][] value)
	{
		this.volume141 = value;
	}

	public int[][][][] GetCube142()
	{
		return this.cube142;
	}

	public void SetCube142(int[][][][] value)
	{
		this.cube142 = value;
	}

	public int[][][] GetVolume143()
	{
		return this.volume143;
	}

	public void SetVolume143(int[][][] value)
	{
		this.volume143 = value;
	}

	public int[][][] GetVolume144()
	{
		return this.volume144;
	}

	public void SetVolume144(int[][][] value)
	{
		this.volume144 = value;
	}

	public int[][] GetMatrix145()
	{
		return this.matrix145;
	}

	public void SetMatrix145(int[][] value)
	{
		this.matrix145 = value;
	}

	public int[][] GetMatrix146()
	{
		return this.matrix146;
	}

	public void SetMatrix146(int[][] value)
	{
		this.matrix146 = value;
	}

	public int[][] GetMatrix147()
	{
		return this.matrix147;
	}

	public void SetMatrix147(int[][] value)
	{
		this.matrix147 = value;
	}

	public int[][] GetMatrix148()
	{
		return this.matrix148;
	}

	public void SetMatrix148(int[][] value)
	{
		this.matrix148 = value;
	}

	public int[][] GetMatrix149()
	{
		return this.matrix149;
	}

	public void SetMatrix149(int[][] value)
	{
		this.matrix149 = value;
	}

	public int[][] GetMatrix150()
	{
		return this.matrix150;
	}

	public void SetMatrix150(int[][] value)
	{
		this.matrix150 = value;
	}

	public int[][] GetMatrix151()
	{
		return this.matrix151;
	}

	public void SetMatrix151(int[][] value)
	{
		this.matrix151 = value;
	}

	public int[][] GetMatrix152()
	{
		return this.matrix152;
	}

	public void SetMatrix152(int[][] value)
	{
		this.matrix152 = value;
	}

	public int[][] GetMatrix153()
	{
		return this.matrix153;
	}

	public void SetMatrix153(int[][] value)
	{
		this.matrix153 = value;
	}

	public int[][] GetMatrix154()
	{
		return this.matrix154;
	}

	public void SetMatrix154(int[][] value)
	{
		this.matrix154 = value;
	}

	public int[][] GetMatrix155()
	{
		return this.matrix155;
	}

	public void SetMatrix155(int[][] value)
	{
		this.matrix155 = value;
	}

	public int[][] GetMatrix156()
	{
		return this.matrix156;
	}

	public void SetMatrix156(int[][] value)
	{
		this.matrix156 = value;
	}

	public int[][] GetMatrix157()
	{
		return this.matrix157;
	}

	public void SetMatrix157(int[][] value)
	{
		this.matrix157 = value;
	}

	public int[][] GetMatrix158()
	{
		return this.matrix158;
	}

	public void SetMatrix158(int[][] value)
	{
		this.matrix158 = value;
	}

	public int[][] GetMatrix159()
	{
		return this.matrix159;
	}

	public void SetMatrix159(int[][] value)
	{
		this.matrix159 = value;
	}

	public int[][] GetMatrix160()
	{
		return this.matrix160;
	}

	public void SetMatrix160(int[][] value)
	{
		this.matrix160 = value;
	}

	public int[][] GetMatrix161()
	{
		return this.matrix161;
	}

	public void SetMatrix161(int[][] value)
	{
		this.matrix161 = value;
	}

	public int[] GetVector162()
	{
		return this.vector162;
	}

	public void SetVector162(int[] value)
	{
		this.vector162 = value;
	}

	public int[] GetVector163()
	{
		return this.vector163;
	}

	public void SetVector163(int[] value)
	{
		this.vector163 = value;
	}

	public int[][] GetMatrix164()
	{
		return this.matrix164;
	}

	public void SetMatrix164(int[][] value)
	{
		this.matrix164 = value;
	}

	public int[][][] GetVolume165()
	{
		return this.volume165;
	}

	public void SetVolume165(int[][][] value)
	{
		this.volume165 = value;
	}

	public int[][][] GetVolume166()
	{
		return this.volume166;
	}

	public void SetVolume166(int[][][] value)
	{
		this.volume166 = value;
	}

	public int[][] GetMatrix167()
	{
		return this.matrix167;
	}

	public void SetMatrix167(int[][] value)
	{
		this.matrix167 = value;
	}

	public int[] GetVector168()
	{
		return this.vector168;
	}

	public void SetVector168(int[] value)
	{
		this.vector168 = value;
	}

	public int[][] GetMatrix169()
	{
		return this.matrix169;
	}

	public void SetMatrix169(int[][] value)
	{
		this.matrix169 = value;
	}

	public int[][] GetMatrix170()
	{
		return this.matrix170;
	}

	public void SetMatrix170(int[][] value)
	{
		this.matrix170 = value;
	}

	public int[][] GetMatrix171()
	{
		return this.matrix171;
	}

	public void SetMatrix171(int[][] value)
	{
		this.matrix171 = value;
	}

	public int[][] GetMatrix172()
	{
		return this.matrix172;
	}

	public void SetMatrix172(int[][] value)
	{
		this.matrix172 = value;
	}

	public int[] GetVector173()
	{
		return this.vector173;
	}

	public void SetVector173(int[] value)
	{
		this.vector173 = value;
	}

	public int[][][] GetVolume174()
	{
		return this.volume174;
	}

	public void SetVolume174(int[][][] value)
	{
		this.volume174 = value;
	}

	public int[][] GetMatrix175()
	{
		return this.matrix175;
	}

	public void SetMatrix175(int[][] value)
	{
		this.matrix175 = value;
	}

	public int[][] GetMatrix176()
	{
		return this.matrix176;
	}

	public void SetMatrix176(int[][] value)
	{
		this.matrix176 = value;
	}

	public int[][] GetMatrix177()
	{
		return this.matrix177;
	}

	public void SetMatrix177(int[][] value)
	{
		this.matrix177 = value;
	}

	public int[][] GetMatrix178()
	{
		return this.matrix178;
	}

	public void SetMatrix178(int[][] value)
	{
		this.matrix178 = value;
	}

	public int[][] GetMatrix179()
	{
		return this.matrix179;
	}

	public void SetMatrix179(int[][] value)
	{
		this.matrix179 = value;
	}

	public int[][] GetMatrix180()
	{
		return this.matrix180;
	}

	public void SetMatrix180(int[][] value)
	{
		this.matrix180 = value;
	}

	public int[][] GetMatrix181()
	{
		return this.matrix181;
	}

	public void SetMatrix181(int[][] value)
	{
		this.matrix181 = value;
	}

	public int[] GetVector182()
	{
		return this.vector182;
	}

	public void SetVector182(int[] value)
	{
		this.vector182 = value;
	}

	public int[] GetVector183()
	{
		return this.vector183;
	}

	public void SetVector183(int[] value)
	{
		this.vector183 = value;
	}

	public int[] GetVector184()
	{
		return this.vector184;
	}

	public void SetVector184(int[] value)
	{
		this.vector184 = value;
	}

	public int[][][] GetVolume185()
	{
		return this.volume185;
	}

	public void SetVolume185(int[][][] value)
	{
		this.volume185 = value;
	}

	public int[][][] GetVolume186()
	{
		return this.volume186;
	}

	public void SetVolume186(int[][][] value)
	{
		this.volume186 = value;
	}

	public int[][][] GetVolume187()
	{
		return this.volume187;
	}

	public void SetVolume187(int[][][] value)
	{
		this.volume187 = value;
	}

	public int[][][] GetVolume188()
	{
		return this.volume188;
	}

	public void SetVolume188(int[][][] value)
	{
		this.volume188 = value;
	}

	public int[][][] GetVolume189()
	{
		return this.volume189;
	}

	public void SetVolume189(int[][][] value)
	{
		this.volume189 = value;
	}

	public int[][][] GetVolume190()
	{
		return this.volume190;
	}

	public void SetVolume190(int[][][] value)
	{
		this.volume190 = value;
	}

	public int[][] GetMatrix191()
	{
		return this.matrix191;
	}

	public void SetMatrix191(int[][] value)
	{
		this.matrix191 = value;
	}

	public int[][] GetMatrix192()
	{
		return this.matrix192;
	}

	public void SetMatrix192(int[][] value)
	{
		this.matrix192 = value;
	}

	public int[][][][] GetCube193()
	{
		return this.cube193;
	}

	public void SetCube193(int[][][][] value)
	{
		this.cube193 = value;
	}

	public int[][][] GetVolume194()
	{
		return this.volume194;
	}

	public void SetVolume194(int[][][] value)
	{
		this.volume194 = value;
	}

	public int[][][][] GetCube195()
	{
		return this.cube195;
	}

	public void SetCube195(int[][][][] value)
	{
		this.cube195 = value;
	}

	public int[][][][] GetCube196()
	{
		return this.cube196;
	}

	public void SetCube196(int[][][][] value)
	{
		this.cube196 = value;
	}

	public int[][][][] GetCube197()
	{
		return this.cube197;
	}

	public void SetCube197(int[][][][] value)
	{
		this.cube197 = value;
	}

	/// <summary>
	/// Builds an unsigned value most-significant bit first from bitCount even-odds bits. For
	/// bitCount 3 with bits 1, 0, 1 the result goes 1, 2, 5. Zero or a negative count returns 0
	/// without reading anything.
	/// </summary>
	public int ReadLiteralBits(int bitCount)
	{
		int result = 0;
		int index = 0;
		while (index < bitCount)
		{
			// Doubling before adding places each new bit below the earlier ones. In the checked
			// context, a value that needs more than 31 bits throws OverflowException instead of
			// wrapping.
			result = checked(2 * result + this.ReadBool());
			index = checked(index + 1);
		}
		return result;
	}

	/// <summary>
	/// The cdf holds count cumulative values, where count is cdf.Length - 1. These rise toward
	/// 32768, and 32768 minus an entry gives the probability mass of all symbols above it. The
	/// extra last entry is an adaptation counter. The search stops at the first symbol whose scaled
	/// upper mass is not above rangeValue. It ends at entry count-1 at the latest only if that
	/// entry is 32768, because the upper mass there is then zero.
	/// </summary>
	public int DecodeSymbol(int[] cdf)
	{
		// Every cast and sum below is checked, so a product too large for int throws
		// OverflowException instead of corrupting the state.
		checked
		{
			// count is the number of symbols. For ReadBool's three-entry array it is 2.
			int count = cdf.Length - 1;
			// Starting current at the full interval size means the first symbol's upper bound
			// (previous) is the whole interval.
			long current = this.GetLowValue();
			int symbol = -1;
			int previous;
			do
			{
				symbol++;
				// previous keeps the split point above the symbol now being tested, which is the
				// top of that symbol's slice.
				previous = (int)current;
				int probability = 32768 - cdf[symbol];
				// Scales the interval by the upper mass, using 8 fewer bits of the interval and 6
				// fewer of the probability, then halving. With lowValue 40000 and cdf[0] 16384:
				// (40000>>8)=156, 16384>>6=256, 156*256=39936, halved to 19968.
				current = (int)((this.GetLowValue() >> 8) * (probability >> 6) >> 1);
				// Adds 4 for every symbol after this one. This keeps each later symbol's slice
				// from shrinking to zero width. In the example this gives 19968 + 4*1 = 19972; for
				// the last symbol the added term is 0.
				current += 4 * (count - symbol - 1);
			}
			while (this.GetRangeValue() < current);
			// The new interval is the chosen symbol's slice, previous minus current. If rangeValue
			// was at least 19972 in the example, symbol 0 wins and the interval becomes 40000 -
			// 19972 = 20028. Otherwise symbol 1 wins with current 0 and the interval becomes
			// 19972.
			this.SetLowValue(previous - current);
			// Rebases the code value to the bottom of the chosen slice, so it stays below the new
			// interval size.
			this.SetRangeValue(this.GetRangeValue() - current);
			// shift is how far the interval must move left to bring its top bit back to bit 15.
			// For 19972 (top bit 14) the shift is 1, giving 39944. An interval already at 32768 or
			// more gives a shift of 0, and no bits are read.
			int shift = 15 - BitMath.FloorLog2((int)this.GetLowValue());
			if (shift > 0)
			{
				this.SetLowValue(this.GetLowValue() << shift);
				// Reads at most the bits still counted as available. Once bitCount is used up,
				// bitsToRead becomes 0 and the missing low bits are zero-padded by the shift on
				// the next line.
				int bitsToRead = Math.Min(shift, Math.Max(0, this.GetBitCount()));
				int paddedData = (int)this.reader.ReadBits(bitsToRead) << (shift - bitsToRead);
				// Shifting (rangeValue + 1) left and subtracting 1 moves the code value up and
				// fills the freed low bits with ones. XOR with the new data then stores those bits
				// inverted. With shift 1, rangeValue 5 and a data bit of 1, the result is
				// ((6<<1)-1) ^ 1 = 11 ^ 1 = 10.
				this.SetRangeValue(paddedData ^ (((this.GetRangeValue() + 1L) << shift) - 1L));
				// Subtracts the full shift, not bitsToRead, so the count keeps falling past zero
				// after the data runs out.
				this.SetBitCount(this.GetBitCount() - shift);
			}
			// When this image-info flag is true the distribution is left as it is. Otherwise the
			// cdf passed in is changed in place, which alters all later decodes that share the
			// same array.
			if (!this.image.GetImageInfo().asch().bjju.akmm)
			{
				// The adaptation rate grows with the counter and the symbol count: 3, plus one
				// each for a counter above 15 and above 31, plus FloorLog2(count) capped at 2. For
				// ReadBool with counter 0: 3+0+0+1 = 4, so each step moves an entry by 1/16 of its
				// gap.
				int rate = 3 + ((cdf[count] > 15) ? 1 : 0) + ((cdf[count] > 31) ? 1 : 0) + Math.Min(BitMath.FloorLog2(count), 2);
				int target = 0;
				// Only the first count-1 entries adapt; entry count-1 stays at its fixed top
				// value, so the search still ends.
				for (int i = 0; i < count - 1; i++)
				{
					// Entries below the decoded symbol move toward 0, and entries at or above it
					// move toward 32768. This shrinks the upper mass of the decoded symbol, which
					// grows its share.
					target = (i == symbol) ? 32768 : target;
					if (target < cdf[i])
					{
						// Moving down toward 0 by the gap shifted right by rate. For ReadBool,
						// decoding symbol 1 takes cdf[0] from 16384 to 16384 - (16384>>4) = 15360.
						cdf[i] -= (cdf[i] - target) >> rate;
					}
					else
					{
						// Moving up toward 32768. For ReadBool, decoding symbol 0 takes cdf[0]
						// from 16384 to 16384 + (16384>>4) = 17408.
						cdf[i] += (target - cdf[i]) >> rate;
					}
				}
				// The counter grows by one per adapted decode and stops at 32. Past 31 the rate
				// stays at its highest value.
				cdf[count] += (cdf[count] < 32) ? 1 : 0;
			}
			return symbol;
		}
	}

	/// <summary>
	/// Builds a fresh two-symbol array on each call, with cdf[0] at 16384 (half of 32768), cdf[1]
	/// at 32768 and the counter at 0. Any adaptation DecodeSymbol applies lands in this throwaway
	/// array, so every bit is decoded at even odds. The result is 0 or 1.
	/// </summary>
	private int ReadBool()
	{
		int[] cdf = new int[]
		{
			16384,
			32768,
			0
		};
		return this.DecodeSymbol(cdf);
	}
}
