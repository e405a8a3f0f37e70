/*
 * Decodes symbols with an adaptive range decoder and holds the probability tables and decoder
 * state that this decoding uses. RangeValue, CodeValue and BitDepth carry the decoder state from
 * call to call. The constructor sets none of them, so a caller must seed all three before the
 * first ReadSymbol, ReadBool or ReadLiteral. ReadSymbol compares the code value with thresholds
 * scaled from a caller's table, renormalizes, refills from the bit stream reader, and then, unless
 * a flag on the image's container is set, moves that table toward the decoded symbol in place.
 * ReadBool and ReadLiteral build bits and fixed-width values on top of ReadSymbol, while the
 * CdfTable and AltCdfTable pairs only store and return table references.
 */
using SelneNo.FileFormats.Avif;

using System;

/// <summary>
/// Every read changes RangeValue, CodeValue, BitDepth and the table passed in, so two callers
/// interleaving reads on one instance would mix each other's decoder state.
/// </summary>
internal sealed class ParallelControl {
	/// <summary>
	/// Used by the shown code only to reach the container flag that switches table adaptation off
	/// in ReadSymbol.
	/// </summary>
	private readonly AvifImage image;
	private readonly BitReader4 bitReader;
	/// <summary>
	/// Supplies the bits that ReadSymbol shifts into CodeValue during renormalization.
	/// </summary>
	private readonly BitStreamReader bitStreamReader;
	/// <summary>
	/// Static, so one flag is shared by every instance. This class only stores and returns it and
	/// never checks it itself.
	/// </summary>
	private static bool tablesReady;
	/// <summary>
	/// Stored and returned unchanged; nothing in this class reads it.
	/// </summary>
	private int[][][] coefficientCdfs;
	/// <summary>
	/// ReadSymbol treats this as the count of stream bits still available for refills. Each
	/// renormalization subtracts the whole shift amount, so the count can fall below zero. Reads
	/// are then sized with Math.Max(0, ...), so no bits are requested once it is used up.
	/// </summary>
	private int bitDepth;
	/// <summary>
	/// Width of the current decoding interval. After each ReadSymbol that shifts, its top set bit
	/// is bit 15, so it lies in 32768..65535.
	/// </summary>
	private long rangeValue;
	/// <summary>
	/// Offset of the coded value above the current lower threshold. Refilled bits enter it
	/// complemented, as traced in ReadSymbol.
	/// </summary>
	private long codeValue;
	/// <summary>
	/// Primary table set. The array depth differs per table, and only a single int[] row matches
	/// ReadSymbol's parameter, so nested tables must be indexed down to one row before decoding
	/// with them.
	/// </summary>
	private int[][][] cdfTable00;
	private int[][] cdfTable01;
	private int[][] cdfTable02;
	private int[][] cdfTable03;
	private int[][] cdfTable04;
	private int[] cdfTable05;
	private int[][] cdfTable06;
	private int[][] cdfTable07;
	private int[][] cdfTable08;
	private int[][] cdfTable09;
	private int[][] cdfTable10;
	private int[][] cdfTable11;
	private int[][] cdfTable12;
	private int[][] cdfTable13;
	private int[][] cdfTable14;
	private int[][] cdfTable15;
	private int[][] cdfTable16;
	private int[][] cdfTable17;
	private int[] cdfTable18;
	private int[][] cdfTable19;
	private int[][] cdfTable20;
	private int[][] cdfTable21;
	private int[][] cdfTable22;
	private int[][] cdfTable23;
	private int[][] cdfTable24;
	private int[][] cdfTable25;
	private int[][] cdfTable26;
	private int[][] cdfTable27;
	private int[][] cdfTable28;
	private int[][] cdfTable29;
	private int[][] cdfTable30;
	private int[][][] cdfTable31;
	private int[][][] cdfTable32;
	private int[][][] cdfTable33;
	private int[][] cdfTable34;
	private int[][][] cdfTable35;
	private int[][][] cdfTable36;
	private int[][][] cdfTable37;
	private int[][][] cdfTable38;
	private int[][][][] cdfTable39;
	private int[][][] cdfTable40;
	private int[][][][] cdfTable41;
	private int[][][] cdfTable42;
	private int[][][] cdfTable43;
	private int[][] cdfTable44;
	private int[][] cdfTable45;
	private int[][] cdfTable46;
	private int[][] cdfTable47;
	private int[][] cdfTable48;
	private int[][] cdfTable49;
	private int[][] cdfTable50;
	private int[][] cdfTable51;
	private int[][] cdfTable52;
	private int[][] cdfTable53;
	private int[][] cdfTable54;
	private int[][] cdfTable55;
	private int[][] cdfTable56;
	private int[][] cdfTable57;
	private int[][] cdfTable58;
	private int[][] cdfTable59;
	private int[][] cdfTable60;
	private int[] cdfTable61;
	private int[] cdfTable62;
	private int[][] cdfTable63;
	private int[][][] cdfTable64;
	private int[][][] cdfTable65;
	private int[][] cdfTable66;
	private int[] cdfTable67;
	private int[][] cdfTable68;
	private int[][] cdfTable69;
	private int[][] cdfTable70;
	private int[][] cdfTable71;
	private int[] cdfTable72;
	private int[][][] cdfTable73;
	private int[][] cdfTable74;
	private int[][] cdfTable75;
	private int[][] cdfTable76;
	private int[][] cdfTable77;
	private int[][] cdfTable78;
	private int[][] cdfTable79;
	private int[][] cdfTable80;
	private int[] cdfTable81;
	private int[] cdfTable82;
	private int[] cdfTable83;
	private int[][][] cdfTable84;
	private int[][][] cdfTable85;
	private int[][][] cdfTable86;
	private int[][][] cdfTable87;
	private int[][][] cdfTable88;
	private int[][][] cdfTable89;
	private int[][] cdfTable90;
	private int[][] cdfTable91;
	private int[][][][] cdfTable92;
	private int[][][] cdfTable93;
	private int[][][][] cdfTable94;
	private int[][][][] cdfTable95;
	private int[][][][] cdfTable96;
	/// <summary>
	/// Second table set, numbered 01 to 96, with no counterpart of table 00. Each AltCdfTable field
	/// has the same array shape as the CdfTable field with the same number.
	/// </summary>
	private int[][] altCdfTable01;
	private int[][] altCdfTable02;
	private int[][] altCdfTable03;
	private int[][] altCdfTable04;
	private int[] altCdfTable05;
	private int[][] altCdfTable06;
	private int[][] altCdfTable07;
	private int[][] altCdfTable08;
	private int[][] altCdfTable09;
	private int[][] altCdfTable10;
	private int[][] altCdfTable11;
	private int[][] altCdfTable12;
	private int[][] altCdfTable13;
	private int[][] altCdfTable14;
	private int[][] altCdfTable15;
	private int[][] altCdfTable16;
	private int[][] altCdfTable17;
	private int[] altCdfTable18;
	private int[][] altCdfTable19;
	private int[][] altCdfTable20;
	private int[][] altCdfTable21;
	private int[][] altCdfTable22;
	private int[][] altCdfTable23;
	private int[][] altCdfTable24;
	private int[][] altCdfTable25;
	private int[][] altCdfTable26;
	private int[][] altCdfTable27;
	private int[][] altCdfTable28;
	private int[][] altCdfTable29;
	private int[][] altCdfTable30;
	private int[][][] altCdfTable31;
	private int[][][] altCdfTable32;
	private int[][][] altCdfTable33;
	private int[][] altCdfTable34;
	private int[][][] altCdfTable35;
	private int[][][] altCdfTable36;
	private int[][][] altCdfTable37;
	private int[][][] altCdfTable38;
	private int[][][][] altCdfTable39;
	private int[][][] altCdfTable40;
	private int[][][][] altCdfTable41;
	private int[][][] altCdfTable42;
	private int[][][] altCdfTable43;
	private int[][] altCdfTable44;
	private int[][] altCdfTable45;
	private int[][] altCdfTable46;
	private int[][] altCdfTable47;
	private int[][] altCdfTable48;
	private int[][] altCdfTable49;
	private int[][] altCdfTable50;
	private int[][] altCdfTable51;
	private int[][] altCdfTable52;
	private int[][] altCdfTable53;
	private int[][] altCdfTable54;
	private int[][] altCdfTable55;
	private int[][] altCdfTable56;
	private int[][] altCdfTable57;
	private int[][] altCdfTable58;
	private int[][] altCdfTable59;
	private int[][] altCdfTable60;
	private int[] altCdfTable61;
	private int[] altCdfTable62;
	private int[][] altCdfTable63;
	private int[][][] altCdfTable64;
	private int[][][] altCdfTable65;
	private int[][] altCdfTable66;
	private int[] altCdfTable67;
	private int[][] altCdfTable68;
	private int[][] altCdfTable69;
	private int[][] altCdfTable70;
	private int[][] altCdfTable71;
	private int[] altCdfTable72;
	private int[][][] altCdfTable73;
	private int[][] altCdfTable74;
	private int[][] altCdfTable75;
	private int[][] altCdfTable76;
	private int[][] altCdfTable77;
	private int[][] altCdfTable78;
	private int[][] altCdfTable79;
	private int[][] altCdfTable80;
	private int[] altCdfTable81;
	private int[] altCdfTable82;
	private int[] altCdfTable83;
	private int[][][] altCdfTable84;
	private int[][][] altCdfTable85;
	private int[][][] altCdfTable86;
	private int[][][] altCdfTable87;
	private int[][][] altCdfTable88;
	private int[][][] altCdfTable89;
	private int[][] altCdfTable90;
	private int[][] altCdfTable91;
	private int[][][][] altCdfTable92;
	private int[][][] altCdfTable93;
	private int[][][][] altCdfTable94;
	private int[][][][] altCdfTable95;
	private int[][][][] altCdfTable96;
	/// <summary>
	/// Stores the three references only. Decoder state stays zero and every table stays null until
	/// a caller sets them through the accessors.
	/// </summary>
	public ParallelControl( AvifImage image, BitReader4 bitReader, BitStreamReader bitStreamReader ) {
		this.image = image;
		this.bitReader = bitReader;
		this.bitStreamReader = bitStreamReader;
	}
	/// <summary>
	/// Reads and writes the static flag through an overloaded method pair rather than a property,
	/// the same pattern every accessor below follows.
	/// </summary>
	public static bool TablesReady() {
		return tablesReady;
	}
	public static void TablesReady( bool value ) {
		tablesReady = value;
	}
	/// <summary>
	/// Getters return the stored reference itself, so changes made through it, including adaptation
	/// done by ReadSymbol, are seen by every holder of that array.
	/// </summary>
	public int[][][] CoefficientCdfs() {
		return coefficientCdfs;
	}
	public void CoefficientCdfs( int[][][] value ) {
		coefficientCdfs = value;
	}
	/// <summary>
	/// These three pairs expose the live decoder state. Writing any of them between reads changes
	/// what the next ReadSymbol decodes.
	/// </summary>
	public int BitDepth() {
		return bitDepth;
	}
	public void BitDepth( int value ) {
		bitDepth = value;
	}
	public long RangeValue() {
		return rangeValue;
	}
	public void RangeValue( long value ) {
		rangeValue = value;
	}
	public long CodeValue() {
		return codeValue;
	}
	public void CodeValue( long value ) {
		codeValue = value;
	}
	/// <summary>
	/// Setters keep the caller's array reference rather than a copy, so later writes through the
	/// caller's array also show here.
	/// </summary>
	public int[][][] CdfTable00() {
		return cdfTable00;
	}
	public void CdfTable00( int[][][] value ) {
		cdfTable00 = value;
	}
	public int[][] CdfTable01() {
		return cdfTable01;
	}
	public void CdfTable01( int[][] value ) {
		cdfTable01 = value;
	}
	public int[][] CdfTable02() {
		return cdfTable02;
	}
	public void CdfTable02( int[][] value ) {
		cdfTable02 = value;
	}
	public int[][] CdfTable03() {
		return cdfTable03;
	}
	public void CdfTable03( int[][] value ) {
		cdfTable03 = value;
	}
	public int[][] CdfTable04() {
		return cdfTable04;
	}
	public void CdfTable04( int[][] value ) {
		cdfTable04 = value;
	}
	/// <summary>
	/// A one-level table can be passed straight to ReadSymbol; its last element must then act as
	/// that table's adaptation counter.
	/// </summary>
	public int[] CdfTable05() {
		return cdfTable05;
	}
	public void CdfTable05( int[] value ) {
		cdfTable05 = value;
	}
	public int[][] CdfTable06() {
		return cdfTable06;
	}
	public void CdfTable06( int[][] value ) {
		cdfTable06 = value;
	}
	public int[][] CdfTable07() {
		return cdfTable07;
	}
	public void CdfTable07( int[][] value ) {
		cdfTable07 = value;
	}
	public int[][] CdfTable08() {
		return cdfTable08;
	}
	public void CdfTable08( int[][] value ) {
		cdfTable08 = value;
	}
	public int[][] CdfTable09() {
		return cdfTable09;
	}
	public void CdfTable09( int[][] value ) {
		cdfTable09 = value;
	}
	public int[][] CdfTable10() {
		return cdfTable10;
	}
	public void CdfTable10( int[][] value ) {
		cdfTable10 = value;
	}
	public int[][] CdfTable11() {
		return cdfTable11;
	}
	public void CdfTable11( int[][] value ) {
		cdfTable11 = value;
	}
	public int[][] CdfTable12() {
		return cdfTable12;
	}
	public void CdfTable12( int[][] value ) {
		cdfTable12 = value;
	}
	public int[][] CdfTable13() {
		return cdfTable13;
	}
	public void CdfTable13( int[][] value ) {
		cdfTable13 = value;
	}
	public int[][] CdfTable14() {
		return cdfTable14;
	}
	public void CdfTable14( int[][] value ) {
		cdfTable14 = value;
	}
	public int[][] CdfTable15() {
		return cdfTable15;
	}
	public void CdfTable15( int[][] value ) {
		cdfTable15 = value;
	}
	public int[][] CdfTable16() {
		return cdfTable16;
	}
	public void CdfTable16( int[][] value ) {
		cdfTable16 = value;
	}
	public int[][] CdfTable17() {
		return cdfTable17;
	}
	public void CdfTable17( int[][] value ) {
		cdfTable17 = value;
	}
	public int[] CdfTable18() {
		return cdfTable18;
	}
	public void CdfTable18( int[] value ) {
		cdfTable18 = value;
	}
	public int[][] CdfTable19() {
		return cdfTable19;
	}
	public void CdfTable19( int[][] value ) {
		cdfTable19 = value;
	}
	public int[][] CdfTable20() {
		return cdfTable20;
	}
	public void CdfTable20( int[][] value ) {
		cdfTable20 = value;
	}
	public int[][] CdfTable21() {
		return cdfTable21;
	}
	public void CdfTable21( int[][] value ) {
		cdfTable21 = value;
	}
	public int[][] CdfTable22() {
		return cdfTable22;
	}
	public void CdfTable22( int[][] value ) {
		cdfTable22 = value;
	}
	public int[][] CdfTable23() {
		return cdfTable23;
	}
	public void CdfTable23( int[][] value ) {
		cdfTable23 = value;
	}
	public int[][] CdfTable24() {
		return cdfTable24;
	}
	public void CdfTable24( int[][] value ) {
		cdfTable24 = value;
	}
	public int[][] CdfTable25() {
		return cdfTable25;
	}
	public void CdfTable25( int[][] value ) {
		cdfTable25 = value;
	}
	public int[][] CdfTable26() {
		return cdfTable26;
	}
	public void CdfTable26( int[][] value ) {
		cdfTable26 = value;
	}
	public int[][] CdfTable27() {
		return cdfTable27;
	}
	public void CdfTable27( int[][] value ) {
		cdfTable27 = value;
	}
	public int[][] CdfTable28() {
		return cdfTable28;
	}
	public void CdfTable28( int[][] value ) {
		cdfTable28 = value;
	}
	public int[][] CdfTable29() {
		return cdfTable29;
	}
	public void CdfTable29( int[][] value ) {
		cdfTable29 = value;
	}
	public int[][] CdfTable30() {
		return cdfTable30;
	}
	public void CdfTable30( int[][] value ) {
		cdfTable30 = value;
	}
	public int[][][] CdfTable31() {
		return cdfTable31;
	}
	public void CdfTable31( int[][][] value ) {
		cdfTable31 = value;
	}
	public int[][][] CdfTable32() {
		return cdfTable32;
	}
	public void CdfTable32( int[][][] value ) {
		cdfTable32 = value;
	}
	public int[][][] CdfTable33() {
		return cdfTable33;
	}
	public void CdfTable33( int[][][] value ) {
		cdfTable33 = value;
	}
	public int[][] CdfTable34() {
		return cdfTable34;
	}
	public void CdfTable34( int[][] value ) {
		cdfTable34 = value;
	}
	public int[][][] CdfTable35() {
		return cdfTable35;
	}
	public void CdfTable35( int[][][] value ) {
		cdfTable35 = value;
	}
	public int[][][] CdfTable36() {
		return cdfTable36;
	}
	public void CdfTable36( int[][][] value ) {
		cdfTable36 = value;
	}
	public int[][][] CdfTable37() {
		return cdfTable37;
	}
	public void CdfTable37( int[][][] value ) {
		cdfTable37 = value;
	}
	public int[][][] CdfTable38() {
		return cdfTable38;
	}
	public void CdfTable38( int[][][] value ) {
		cdfTable38 = value;
	}
	/// <summary>
	/// Four-level table: three indexes are needed to reach a row that ReadSymbol can take.
	/// </summary>
	public int[][][][] CdfTable39() {
		return cdfTable39;
	}
	public void CdfTable39( int[][][][] value ) {
		cdfTable39 = value;
	}
	public int[][][] CdfTable40() {
		return cdfTable40;
	}
	public void CdfTable40( int[][][] value ) {
		cdfTable40 = value;
	}
	public int[][][][] CdfTable41() {
		return cdfTable41;
	}
	public void CdfTable41( int[][][][] value ) {
		cdfTable41 = value;
	}
	public int[][][] CdfTable42() {
		return cdfTable42;
	}
	public void CdfTable42( int[][][] value ) {
		cdfTable42 = value;
	}
	public int[][][] CdfTable43() {
		return cdfTable43;
	}
	public void CdfTable43( int[][][] value ) {
		cdfTable43 = value;
	}
	public int[][] CdfTable44() {
		return cdfTable44;
	}
	public void CdfTable44( int[][] value ) {
		cdfTable44 = value;
	}
	public int[][] CdfTable45() {
		return cdfTable45;
	}
	public void CdfTable45( int[][] value ) {
		cdfTable45 = value;
	}
	public int[][] CdfTable46() {
		return cdfTable46;
	}
	public void CdfTable46( int[][] value ) {
		cdfTable46 = value;
	}
	public int[][] CdfTable47() {
		return cdfTable47;
	}
	public void CdfTable47( int[][] value ) {
		cdfTable47 = value;
	}
	public int[][] CdfTable48() {
		return cdfTable48;
	}
	public void CdfTable48( int[][] value ) {
		cdfTable48 = value;
	}
	public int[][] CdfTable49() {
		return cdfTable49;
	}
	public void CdfTable49( int[][] value ) {
		cdfTable49 = value;
	}
	public int[][] CdfTable50() {
		return cdfTable50;
	}
	public void CdfTable50( int[][] value ) {
		cdfTable50 = value;
	}
	public int[][] CdfTable51() {
		return cdfTable51;
	}
	public void CdfTable51( int[][] value ) {
		cdfTable51 = value;
	}
	public int[][] CdfTable52() {
		return cdfTable52;
	}
	public void CdfTable52( int[][] value ) {
		cdfTable52 = value;
	}
	public int[][] CdfTable53() {
		return cdfTable53;
	}
	public void CdfTable53( int[][] value ) {
		cdfTable53 = value;
	}
	public int[][] CdfTable54() {
		return cdfTable54;
	}
	public void CdfTable54( int[][] value ) {
		cdfTable54 = value;
	}
	public int[][] CdfTable55() {
		return cdfTable55;
	}
	public void CdfTable55( int[][] value ) {
		cdfTable55 = value;
	}
	public int[][] CdfTable56() {
		return cdfTable56;
	}
	public void CdfTable56( int[][] value ) {
		cdfTable56 = value;
	}
	public int[][] CdfTable57() {
		return cdfTable57;
	}
	public void CdfTable57( int[][] value ) {
		cdfTable57 = value;
	}
	public int[][] CdfTable58() {
		return cdfTable58;
	}
	public void CdfTable58( int[][] value ) {
		cdfTable58 = value;
	}
	public int[][] CdfTable59() {
		return cdfTable59;
	}
	public void CdfTable59( int[][] value ) {
		cdfTable59 = value;
	}
	public int[][] CdfTable60() {
		return cdfTable60;
	}
	public void CdfTable60( int[][] value ) {
		cdfTable60 = value;
	}
	public int[] CdfTable61() {
		return cdfTable61;
	}
	public void CdfTable61( int[] value ) {
		cdfTable61 = value;
	}
	public int[] CdfTable62() {
		return cdfTable62;
	}
	public void CdfTable62( int[] value ) {
		cdfTable62 = value;
	}
	public int[][] CdfTable63() {
		return cdfTable63;
	}
	public void CdfTable63( int[][] value ) {
		cdfTable63 = value;
	}
	public int[][][] CdfTable64() {
		return cdfTable64;
	}
	public void CdfTable64( int[][][] value ) {
		cdfTable64 = value;
	}
	public int[][][] CdfTable65() {
		return cdfTable65;
	}
	public void CdfTable65( int[][][] value ) {
		cdfTable65 = value;
	}
	public int[][] CdfTable66() {
		return cdfTable66;
	}
	public void CdfTable66( int[][] value ) {
		cdfTable66 = value;
	}
	public int[] CdfTable67() {
		return cdfTable67;
	}
	public void CdfTable67( int[] value ) {
		cdfTable67 = value;
	}
	public int[][] CdfTable68() {
		return cdfTable68;
	}
	public void CdfTable68( int[][] value ) {
		cdfTable68 = value;
	}
	public int[][] CdfTable69() {
		return cdfTable69;
	}
	public void CdfTable69( int[][] value ) {
		cdfTable69 = value;
	}
	public int[][] CdfTable70() {
		return cdfTable70;
	}
	public void CdfTable70( int[][] value ) {
		cdfTable70 = value;
	}
	public int[][] CdfTable71() {
		return cdfTable71;
	}
	public void CdfTable71( int[][] value ) {
		cdfTable71 = value;
	}
	public int[] CdfTable72() {
		return cdfTable72;
	}
	public void CdfTable72( int[] value ) {
		cdfTable72 = value;
	}
	public int[][][] CdfTable73() {
		return cdfTable73;
	}
	public void CdfTable73( int[][][] value ) {
		cdfTable73 = value;
	}
	public int[][] CdfTable74() {
		return cdfTable74;
	}
	public void CdfTable74( int[][] value ) {
		cdfTable74 = value;
	}
	public int[][] CdfTable75() {
		return cdfTable75;
	}
	public void CdfTable75( int[][] value ) {
		cdfTable75 = value;
	}
	public int[][] CdfTable76() {
		return cdfTable76;
	}
	public void CdfTable76( int[][] value ) {
		cdfTable76 = value;
	}
	public int[][] CdfTable77() {
		return cdfTable77;
	}
	public void CdfTable77( int[][] value ) {
		cdfTable77 = value;
	}
	public int[][] CdfTable78() {
		return cdfTable78;
	}
	public void CdfTable78( int[][] value ) {
		cdfTable78 = value;
	}
	public int[][] CdfTable79() {
		return cdfTable79;
	}
	public void CdfTable79( int[][] value ) {
		cdfTable79 = value;
	}
	public int[][] CdfTable80() {
		return cdfTable80;
	}
	public void CdfTable80( int[][] value ) {
		cdfTable80 = value;
	}
	public int[] CdfTable81() {
		return cdfTable81;
	}
	public void CdfTable81( int[] value ) {
		cdfTable81 = value;
	}
	public int[] CdfTable82() {
		return cdfTable82;
	}
	public void CdfTable82( int[] value ) {
		cdfTable82 = value;
	}
	public int[] CdfTable83() {
		return cdfTable83;
	}
	public void CdfTable83( int[] value ) {
		cdfTable83 = value;
	}
	public int[][][] CdfTable84() {
		return cdfTable84;
	}
	public void CdfTable84( int[][][] value ) {
		cdfTable84 = value;
	}
	public int[][][] CdfTable85() {
		return cdfTable85;
	}
	public void CdfTable85( int[][][] value ) {
		cdfTable85 = value;
	}
	public int[][][] CdfTable86() {
		return cdfTable86;
	}
	public void CdfTable86( int[][][] value ) {
		cdfTable86 = value;
	}
	public int[][][] CdfTable87() {
		return cdfTable87;
	}
	public void CdfTable87( int[][][] value ) {
		cdfTable87 = value;
	}
	public int[][][] CdfTable88() {
		return cdfTable88;
	}
	public void CdfTable88( int[][][] value ) {
		cdfTable88 = value;
	}
	public int[][][] CdfTable89() {
		return cdfTable89;
	}
	public void CdfTable89( int[][][] value ) {
		cdfTable89 = value;
	}
	public int[][] CdfTable90() {
		return cdfTable90;
	}
	public void CdfTable90( int[][] value ) {
		cdfTable90 = value;
	}
	public int[][] CdfTable91() {
		return cdfTable91;
	}
	public void CdfTable91( int[][] value ) {
		cdfTable91 = value;
	}
	public int[][][][] CdfTable92() {
		return cdfTable92;
	}
	public void CdfTable92( int[][][][] value ) {
		cdfTable92 = value;
	}
	public int[][][] CdfTable93() {
		return cdfTable93;
	}
	public void CdfTable93( int[][][] value ) {
		cdfTable93 = value;
	}
	public int[][][][] CdfTable94() {
		return cdfTable94;
	}
	public void CdfTable94( int[][][][] value ) {
		cdfTable94 = value;
	}
	public int[][][][] CdfTable95() {
		return cdfTable95;
	}
	public void CdfTable95( int[][][][] value ) {
		cdfTable95 = value;
	}
	public int[][][][] CdfTable96() {
		return cdfTable96;
	}
	public void CdfTable96( int[][][][] value ) {
		cdfTable96 = value;
	}
	/// <summary>
	/// The alternate accessors share arrays by reference in the same way as the primary ones.
	/// </summary>
	public int[][] AltCdfTable01() {
		return altCdfTable01;
	}
	public void AltCdfTable01( int[][] value ) {
		altCdfTable01 = value;
	}
	public int[][] AltCdfTable02() {
		return altCdfTable02;
	}
	public void AltCdfTable02( int[][] value ) {
		altCdfTable02 = value;
	}
	public int[][] AltCdfTable03() {
		return altCdfTable03;
	}
	public void AltCdfTable03( int[][] value ) {
		altCdfTable03 = value;
	}
	public int[][] AltCdfTable04() {
		return altCdfTable04;
	}
	public void AltCdfTable04( int[][] value ) {
		altCdfTable04 = value;
	}
	public int[] AltCdfTable05() {
		return altCdfTable05;
	}
	public void AltCdfTable05( int[] value ) {
		altCdfTable05 = value;
	}
	public int[][] AltCdfTable06() {
		return altCdfTable06;
	}
	public void AltCdfTable06( int[][] value ) {
		altCdfTable06 = value;
	}
	public int[][] AltCdfTable07() {
		return altCdfTable07;
	}
	public void AltCdfTable07( int[][] value ) {
		altCdfTable07 = value;
	}
	public int[][] AltCdfTable08() {
		return altCdfTable08;
	}
	public void AltCdfTable08( int[][] value ) {
		altCdfTable08 = value;
	}
	public int[][] AltCdfTable09() {
		return altCdfTable09;
	}
	public void AltCdfTable09( int[][] value ) {
		altCdfTable09 = value;
	}
	public int[][] AltCdfTable10() {
		return altCdfTable10;
	}
	public void AltCdfTable10( int[][] value ) {
		altCdfTable10 = value;
	}
	public int[][] AltCdfTable11() {
		return altCdfTable11;
	}
	public void AltCdfTable11( int[][] value ) {
		altCdfTable11 = value;
	}
	public int[][] AltCdfTable12() {
		return altCdfTable12;
	}
	public void AltCdfTable12( int[][] value ) {
		altCdfTable12 = value;
	}
	public int[][] AltCdfTable13() {
		return altCdfTable13;
	}
	public void AltCdfTable13( int[][] value ) {
		altCdfTable13 = value;
	}
	public int[][] AltCdfTable14() {
		return altCdfTable14;
	}
	public void AltCdfTable14( int[][] value ) {
		altCdfTable14 = value;
	}
	public int[][] AltCdfTable15() {
		return altCdfTable15;
	}
	public void AltCdfTable15( int[][] value ) {
		altCdfTable15 = value;
	}
	public int[][] AltCdfTable16() {
		return altCdfTable16;
	}
	public void AltCdfTable16( int[][] value ) {
		altCdfTable16 = value;
	}
	public int[][] AltCdfTable17() {
		return altCdfTable17;
	}
	public void AltCdfTable17( int[][] value ) {
		altCdfTable17 = value;
	}
	public int[] AltCdfTable18() {
		return altCdfTable18;
	}
	public void AltCdfTable18( int[] value ) {
		altCdfTable18 = value;
	}
	public int[][] AltCdfTable19() {
		return altCdfTable19;
	}
	public void AltCdfTable19( int[][] value ) {
		altCdfTable19 = value;
	}
	public int[][] AltCdfTable20() {
		return altCdfTable20;
	}
	public void AltCdfTable20( int[][] value ) {
		altCdfTable20 = value;
	}
	public int[][] AltCdfTable21() {
		return altCdfTable21;
	}
	public void AltCdfTable21( int[][] value ) {
		altCdfTable21 = value;
	}
	public int[][] AltCdfTable22() {
		return altCdfTable22;
	}
	public void AltCdfTable22( int[][] value ) {
		altCdfTable22 = value;
	}
	public int[][] AltCdfTable23() {
		return altCdfTable23;
	}
	public void AltCdfTable23( int[][] value ) {
		altCdfTable23 = value;
	}
	public int[][] AltCdfTable24() {
		return altCdfTable24;
	}
	public void AltCdfTable24( int[][] value ) {
		altCdfTable24 = value;
	}
	public int[][] AltCdfTable25() {
		return altCdfTable25;
	}
	public void AltCdfTable25( int[][] value ) {
		altCdfTable25 = value;
	}
	public int[][] AltCdfTable26() {
		return altCdfTable26;
	}
	public void AltCdfTable26( int[][] value ) {
		altCdfTable26 = value;
	}
	public int[][] AltCdfTable27() {
		return altCdfTable27;
	}
	public void AltCdfTable27( int[][] value ) {
		altCdfTable27 = value;
	}
	public int[][] AltCdfTable28() {
		return altCdfTable28;
	}
	public void AltCdfTable28( int[][] value ) {
		altCdfTable28 = value;
	}
	public int[][] AltCdfTable29() {
		return altCdfTable29;
	}
	public void AltCdfTable29( int[][] value ) {
		altCdfTable29 = value;
	}
	public int[][] AltCdfTable30() {
		return altCdfTable30;
	}
	public void AltCdfTable30( int[][] value ) {
		altCdfTable30 = value;
	}
	public int[][][] AltCdfTable31() {
		return altCdfTable31;
	}
	public void AltCdfTable31( int[][][] value ) {
		altCdfTable31 = value;
	}
	public int[][][] AltCdfTable32() {
		return altCdfTable32;
	}
	public void AltCdfTable32( int[][][] value ) {
		altCdfTable32 = value;
	}
	public int[][][] AltCdfTable33() {
		return altCdfTable33;
	}
	public void AltCdfTable33( int[][][] value ) {
		altCdfTable33 = value;
	}
	public int[][] AltCdfTable34() {
		return altCdfTable34;
	}
	public void AltCdfTable34( int[][] value ) {
		altCdfTable34 = value;
	}
	public int[][][] AltCdfTable35() {
		return altCdfTable35;
	}
	public void AltCdfTable35( int[][][] value ) {
		altCdfTable35 = value;
	}
	public int[][][] AltCdfTable36() {
		return altCdfTable36;
	}
	public void AltCdfTable36( int[][][] value ) {
		altCdfTable36 = value;
	}
	public int[][][] AltCdfTable37() {
		return altCdfTable37;
	}
	public void AltCdfTable37( int[][][] value ) {
		altCdfTable37 = value;
	}
	public int[][][] AltCdfTable38() {
		return altCdfTable38;
	}
	public void AltCdfTable38( int[][][] value ) {
		altCdfTable38 = value;
	}
	public int[][][][] AltCdfTable39() {
		return altCdfTable39;
	}
	public void AltCdfTable39( int[][][][] value ) {
		altCdfTable39 = value;
	}
	public int[][][] AltCdfTable40() {
		return altCdfTable40;
	}
	public void AltCdfTable40( int[][][] value ) {
		altCdfTable40 = value;
	}
	public int[][][][] AltCdfTable41() {
		return altCdfTable41;
	}
	public void AltCdfTable41( int[][][][] value ) {
		altCdfTable41 = value;
	}
	public int[][][] AltCdfTable42() {
		return altCdfTable42;
	}
	public void AltCdfTable42( int[][][] value ) {
		altCdfTable42 = value;
	}
	public int[][][] AltCdfTable43() {
		return altCdfTable43;
	}
	public void AltCdfTable43( int[][][] value ) {
		altCdfTable43 = value;
	}
	public int[][] AltCdfTable44() {
		return altCdfTable44;
	}
	public void AltCdfTable44( int[][] value ) {
		altCdfTable44 = value;
	}
	public int[][] AltCdfTable45() {
		return altCdfTable45;
	}
	public void AltCdfTable45( int[][] value ) {
		altCdfTable45 = value;
	}
	public int[][] AltCdfTable46() {
		return altCdfTable46;
	}
	public void AltCdfTable46( int[][] value ) {
		altCdfTable46 = value;
	}
	public int[][] AltCdfTable47() {
		return altCdfTable47;
	}
	public void AltCdfTable47( int[][] value ) {
		altCdfTable47 = value;
	}
	public int[][] AltCdfTable48() {
		return altCdfTable48;
	}
	public void AltCdfTable48( int[][] value ) {
		altCdfTable48 = value;
	}
	public int[][] AltCdfTable49() {
		return altCdfTable49;
	}
	public void AltCdfTable49( int[][] value ) {
		altCdfTable49 = value;
	}
	public int[][] AltCdfTable50() {
		return altCdfTable50;
	}
	public void AltCdfTable50( int[][] value ) {
		altCdfTable50 = value;
	}
	public int[][] AltCdfTable51() {
		return altCdfTable51;
	}
	public void AltCdfTable51( int[][] value ) {
		altCdfTable51 = value;
	}
	public int[][] AltCdfTable52() {
		return altCdfTable52;
	}
	public void AltCdfTable52( int[][] value ) {
		altCdfTable52 = value;
	}
	public int[][] AltCdfTable53() {
		return altCdfTable53;
	}
	public void AltCdfTable53( int[][] value ) {
		altCdfTable53 = value;
	}
	public int[][] AltCdfTable54() {
		return altCdfTable54;
	}
	public void AltCdfTable54( int[][] value ) {
		altCdfTable54 = value;
	}
	public int[][] AltCdfTable55() {
		return altCdfTable55;
	}
	public void AltCdfTable55( int[][] value ) {
		altCdfTable55 = value;
	}
	public int[][] AltCdfTable56() {
		return altCdfTable56;
	}
	public void AltCdfTable56( int[][] value ) {
		altCdfTable56 = value;
	}
	public int[][] AltCdfTable57() {
		return altCdfTable57;
	}
	public void AltCdfTable57( int[][] value ) {
		altCdfTable57 = value;
	}
	public int[][] AltCdfTable58() {
		return altCdfTable58;
	}
	public void AltCdfTable58( int[][] value ) {
		altCdfTable58 = value;
	}
	public int[][] AltCdfTable59() {
		return altCdfTable59;
	}
	public void AltCdfTable59( int[][] value ) {
		altCdfTable59 = value;
	}
	public int[][] AltCdfTable60() {
		return altCdfTable60;
	}
	public void AltCdfTable60( int[][] value ) {
		altCdfTable60 = value;
	}
	public int[] AltCdfTable61() {
		return altCdfTable61;
	}
	public void AltCdfTable61( int[] value ) {
		altCdfTable61 = value;
	}
	public int[] AltCdfTable62() {
		return altCdfTable62;
	}
	public void AltCdfTable62( int[] value ) {
		altCdfTable62 = value;
	}
	public int[][] AltCdfTable63() {
		return altCdfTable63;
	}
	public void AltCdfTable63( int[][] value ) {
		altCdfTable63 = value;
	}
	public int[][][] AltCdfTable64() {
		return altCdfTable64;
	}
	public void AltCdfTable64( int[][][] value ) {
		altCdfTable64 = value;
	}
	public int[][][] AltCdfTable65() {
		return altCdfTable65;
	}
	public void AltCdfTable65( int[][][] value ) {
		altCdfTable65 = value;
	}
	public int[][] AltCdfTable66() {
		return altCdfTable66;
	}
	public void AltCdfTable66( int[][] value ) {
		altCdfTable66 = value;
	}
	public int[] AltCdfTable67() {
		return altCdfTable67;
	}
	public void AltCdfTable67( int[] value ) {
		altCdfTable67 = value;
	}
	public int[][] AltCdfTable68() {
		return altCdfTable68;
	}
	public void AltCdfTable68( int[][] value ) {
		altCdfTable68 = value;
	}
	public int[][] AltCdfTable69() {
		return altCdfTable69;
	}
	public void AltCdfTable69( int[][] value ) {
		altCdfTable69 = value;
	}
	public int[][] AltCdfTable70() {
		return altCdfTable70;
	}
	public void AltCdfTable70( int[][] value ) {
		altCdfTable70 = value;
	}
	public int[][] AltCdfTable71() {
		return altCdfTable71;
	}
	public void AltCdfTable71( int[][] value ) {
		altCdfTable71 = value;
	}
	public int[] AltCdfTable72() {
		return altCdfTable72;
	}
	public void AltCdfTable72( int[] value ) {
		altCdfTable72 = value;
	}
	public int[][][] AltCdfTable73() {
		return altCdfTable73;
	}
	public void AltCdfTable73( int[][][] value ) {
		altCdfTable73 = value;
	}
	public int[][] AltCdfTable74() {
		return altCdfTable74;
	}
	public void AltCdfTable74( int[][] value ) {
		altCdfTable74 = value;
	}
	public int[][] AltCdfTable75() {
		return altCdfTable75;
	}
	public void AltCdfTable75( int[][] value ) {
		altCdfTable75 = value;
	}
	public int[][] AltCdfTable76() {
		return altCdfTable76;
	}
	public void AltCdfTable76( int[][] value ) {
		altCdfTable76 = value;
	}
	public int[][] AltCdfTable77() {
		return altCdfTable77;
	}
	public void AltCdfTable77( int[][] value ) {
		altCdfTable77 = value;
	}
	public int[][] AltCdfTable78() {
		return altCdfTable78;
	}
	public void AltCdfTable78( int[][] value ) {
		altCdfTable78 = value;
	}
	public int[][] AltCdfTable79() {
		return altCdfTable79;
	}
	public void AltCdfTable79( int[][] value ) {
		altCdfTable79 = value;
	}
	public int[][] AltCdfTable80() {
		return altCdfTable80;
	}
	public void AltCdfTable80( int[][] value ) {
		altCdfTable80 = value;
	}
	public int[] AltCdfTable81() {
		return altCdfTable81;
	}
	public void AltCdfTable81( int[] value ) {
		altCdfTable81 = value;
	}
	public int[] AltCdfTable82() {
		return altCdfTable82;
	}
	public void AltCdfTable82( int[] value ) {
		altCdfTable82 = value;
	}
	public int[] AltCdfTable83() {
		return altCdfTable83;
	}
	public void AltCdfTable83( int[] value ) {
		altCdfTable83 = value;
	}
	public int[][][] AltCdfTable84() {
		return altCdfTable84;
	}
	public void AltCdfTable84( int[][][] value ) {
		altCdfTable84 = value;
	}
	public int[][][] AltCdfTable85() {
		return altCdfTable85;
	}
	public void AltCdfTable85( int[][][] value ) {
		altCdfTable85 = value;
	}
	public int[][][] AltCdfTable86() {
		return altCdfTable86;
	}
	public void AltCdfTable86( int[][][] value ) {
		altCdfTable86 = value;
	}
	public int[][][] AltCdfTable87() {
		return altCdfTable87;
	}
	public void AltCdfTable87( int[][][] value ) {
		altCdfTable87 = value;
	}
	public int[][][] AltCdfTable88() {
		return altCdfTable88;
	}
	public void AltCdfTable88( int[][][] value ) {
		altCdfTable88 = value;
	}
	public int[][][] AltCdfTable89() {
		return altCdfTable89;
	}
	public void AltCdfTable89( int[][][] value ) {
		altCdfTable89 = value;
	}
	public int[][] AltCdfTable90() {
		return altCdfTable90;
	}
	public void AltCdfTable90( int[][] value ) {
		altCdfTable90 = value;
	}
	public int[][] AltCdfTable91() {
		return altCdfTable91;
	}
	public void AltCdfTable91( int[][] value ) {
		altCdfTable91 = value;
	}
	public int[][][][] AltCdfTable92() {
		return altCdfTable92;
	}
	public void AltCdfTable92( int[][][][] value ) {
		altCdfTable92 = value;
	}
	public int[][][] AltCdfTable93() {
		return altCdfTable93;
	}
	public void AltCdfTable93( int[][][] value ) {
		altCdfTable93 = value;
	}
	public int[][][][] AltCdfTable94() {
		return altCdfTable94;
	}
	public void AltCdfTable94( int[][][][] value ) {
		altCdfTable94 = value;
	}
	public int[][][][] AltCdfTable95() {
		return altCdfTable95;
	}
	public void AltCdfTable95( int[][][][] value ) {
		altCdfTable95 = value;
	}
	public int[][][][] AltCdfTable96() {
		return altCdfTable96;
	}
	public void AltCdfTable96( int[][][][] value ) {
		altCdfTable96 = value;
	}
	/// <summary>
	/// Builds an unsigned value from bitCount decoded bits, most significant first. Example: the
	/// bits 1, 0, 1 give 0 → 1 → 2 → 5. A count of zero or less returns 0 without touching the
	/// decoder. Counts up to 31 fit in int; larger ones overflow it.
	/// </summary>
	public int ReadLiteral( int bitCount ) {
		int result = 0;
		for (int i = 0; i < bitCount; i++) {
			// Doubling moves earlier bits up one place before the new bit fills the lowest
			// position.
			result = 2 * result + ReadBool();
		}
		return result;
	}
	/// <summary>
	/// Decodes one symbol from cdf and returns its index. The last element of cdf is an adaptation
	/// counter; the other entries are rising cumulative values ending in 32768, so the symbol count
	/// is cdf.Length - 1. It needs cdf to hold at least two elements and CodeValue to be
	/// non-negative. It may change cdf in place.
	/// </summary>
	public int ReadSymbol( int[] cdf ) {
		int index;
		int symbolCount = cdf.Length - 1;
		// Seeds the loop so that on its first pass previous takes the full range as the upper end
		// of symbol 0's interval.
		long current = RangeValue();
		// Starts at -1 so that the first increment tests symbol 0.
		int symbol = -1;
		int bits, target, numBits, rate, previous;
		// Walks the symbols upward, computing on each pass the lower threshold of that symbol's
		// interval. Thresholds shrink as the symbol grows, and the loop stops at the first one at
		// or below CodeValue. At the final real entry, 32768, both the probability term and the
		// offset term are 0, so the last symbol's threshold is 0 and the loop ends there at the
		// latest.
		do {
			symbol++;
			previous = (int) current;
			int probability = 32768 - cdf[symbol];
			// Scales the range by the complement probability at reduced precision. Range >> 8 is
			// at most 255 and probability >> 6 is at most 512, so the product fits in int.
			// Example: range 40000 and cdf[0] 8192 give 156 * 384 = 59904, halved to 29952.
			current = (int) (( RangeValue() >> 8 ) * (probability >> 6) >> 1);
			// Adds 4 for each symbol still above this one. This keeps successive thresholds at
			// least 4 apart while the entries do not decrease, so no interval shrinks to zero.
			// Continuing the example with four symbols: 29952 + 12 = 29964.
			current += 4 * ( symbolCount - symbol - 1 );
		} while (CodeValue() < current);
		// The chosen symbol's interval runs from current up to previous. Its width becomes the new
		// range, and the code is rebased to the interval's lower end.
		RangeValue( previous - current );
		CodeValue( CodeValue() - current );
		// Number of left shifts that bring the range's top set bit back to bit 15. Example: range
		// 16388 has floor log2 14, so bits is 1 and the range becomes 32776.
		bits = 15 - IntMath2.GetFloorLog2( (int) RangeValue() );
		// A range still at 32768 or more needs no shift and consumes no stream bits.
		if (bits > 0) {
			RangeValue( RangeValue() << bits );
			// Caps the read at the remaining bit count. Example: with bits 3 and a remaining count
			// of 2, two bits are read and shifted left by 1, filling the top two of the three
			// freed positions.
			numBits = Math.Min( bits, Math.Max( 0, BitDepth() ) );
			// The cast applies before the shift, and the shift amount is bits - numBits. With
			// numBits 0, no bits are requested from the stream.
			int newData = (int) bitStreamReader.ReadBits( numBits ) << bits - numBits;
			// ((code + 1) << bits) - 1 shifts the code left and fills the freed low bits with
			// ones. XOR with the new data then turns those ones into the complement of the bits
			// read. Example: code 5, bits 1 and read bit 1 give (6 << 1) - 1 = 11, and 11 ^ 1 =
			// 10.
			CodeValue( newData ^ ( ( CodeValue() + 1L << bits ) - 1L ) );
			// Subtracts the full shift rather than numBits, so the count keeps falling after the
			// stream bits it allows have been used.
			BitDepth( BitDepth() - bits );
		}
		// Adaptation runs only when this flag is false. When it is true, the table is left exactly
		// as passed.
		if (!image.GetImageContainer().svc().codr.bvxs) {
			// Sets the adaptation speed; a larger rate means smaller steps. It grows by one when
			// the counter passes 15, again when it passes 31, and by floor log2 of the symbol
			// count capped at 2. Example: a fresh two-symbol table gives 3 + 0 + 0 + 1 = 4, and an
			// eight-symbol table with counter 32 gives 3 + 1 + 1 + 2 = 7.
			rate = 3 + ( cdf[symbolCount] > 15 ? 1 : 0 ) + ( cdf[symbolCount] > 31 ? 1 : 0 ) + Math.Min( IntMath2.GetFloorLog2( symbolCount ), 2 );
			target = 0;
			// Entries below the decoded symbol move toward 0, and entries from it upward move
			// toward 32768; the final real entry, fixed at 32768, is never touched. Both moves
			// widen the decoded symbol's interval, because its thresholds use 32768 minus these
			// entries.
			for ( index = 0; index < symbolCount - 1; index++ ) {
				// Target stays 0 until index reaches the decoded symbol. It then switches to 32768
				// and keeps that value for the rest of the loop.
				target = index == symbol ? 32768 : target;
				if (target < cdf[index]) {
					// Each entry moves by 1/2^rate of its distance to the target, rounded down by
					// the shift. Example: an entry of 16384 with rate 4 rises toward 32768 by
					// 1024, to 17408.
					cdf[index] -= ( cdf[index] - target ) >> rate;
				} else {
					cdf[index] += ( target - cdf[index] ) >> rate;
				}
			}
			// The counter rises by one per adaptation and stops at 32. After 32 updates, rate
			// stays at its slowest value for this table.
			cdf[symbolCount] += cdf[symbolCount] < 32 ? 1 : 0;
		}
		// The index counts from 0 in table order.
		return symbol;
	}
	/// <summary>
	/// Decodes one bit from an even split. Because the table is rebuilt on each call, adaptation in
	/// ReadSymbol changes only this local array, and every bit starts from the same split. The
	/// result is 0 when CodeValue is at or above the first threshold, otherwise 1.
	/// </summary>
	private int ReadBool() {
		// 16384 splits the two symbols evenly, 32768 closes the table, and the counter of 0 gives
		// a rate of 4.
		int[] cdf = { 16384, 32768, 0};
		return ReadSymbol( cdf );
	}
}
