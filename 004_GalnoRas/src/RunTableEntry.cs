/*
 * Packs a signed pair of values into a 7-bit table code plus up to four payload bytes, and unpacks
 * them again. ComputeRunCode picks the table index from the two magnitudes and signs.
 * EncodeRunEntry writes each magnitude minus the entry's offset in the entry's bit width.
 * DecodeRunEntry reads those bits back and applies the offset and sign. All three share the
 * 128-entry Entries table, so a code is meaningful only as an index into it.
 */
using System;
using System.IO;

/// <summary>
/// Table of entries for encoding and decoding coordinate runs.
/// </summary>
internal sealed class RunTableEntry
{
	/// <summary>
	/// Total bytes for the entry, counting the code byte that DecodeRunEntry already holds, so it
	/// reads byteCount - 1 more bytes.
	/// </summary>
	private readonly int byteCount;
	private readonly int xBits;
	private readonly int yBits;
	private readonly int xOffset;
	private readonly int yOffset;
	/// <summary>
	/// Sign multipliers; a 0 on an axis with no bits forces that coordinate to 0.
	/// </summary>
	private readonly int xSign;
	private readonly int ySign;
	private RunTableEntry( int a, int b, int c, int l, int s, int x, int y ) {
		this.byteCount = a;
		this.xBits = b;
		this.yBits = c;
		this.xOffset = l;
		this.yOffset = s;
		this.xSign = x;
		this.ySign = y;
	}
	/// <summary>
	/// Layout by index: 0–9 are y only and 10–19 are x only, in 256-wide offset bands with the sign
	/// alternating; 20–83 use 4+4 bits with offsets 1, 17, 33 and 49; 84–119 use 8+8 bits with
	/// offsets 1, 257 and 513; 120–123 use 12+12 bits and 124–127 use 16+16 bits. Within each group
	/// of four the signs run (−,−), (+,−), (−,+), (+,+).
	/// </summary>
	private static readonly RunTableEntry[] Entries = new RunTableEntry[]
	{
		new RunTableEntry( 2, 0, 8, 0, 0, 0, -1 ),
		new RunTableEntry( 2, 0, 8, 0, 0, 0, 1 ),
		new RunTableEntry( 2, 0, 8, 0, 256, 0, -1 ),
		new RunTableEntry( 2, 0, 8, 0, 256, 0, 1 ),
		new RunTableEntry( 2, 0, 8, 0, 512, 0, -1 ),
		new RunTableEntry( 2, 0, 8, 0, 512, 0, 1 ),
		new RunTableEntry( 2, 0, 8, 0, 768, 0, -1 ),
		new RunTableEntry( 2, 0, 8, 0, 768, 0, 1 ),
		new RunTableEntry( 2, 0, 8, 0, 1024, 0, -1 ),
		new RunTableEntry( 2, 0, 8, 0, 1024, 0, 1 ),
		new RunTableEntry( 2, 8, 0, 0, 0, -1, 0 ),
		new RunTableEntry( 2, 8, 0, 0, 0, 1, 0 ),
		new RunTableEntry( 2, 8, 0, 256, 0, -1, 0 ),
		new RunTableEntry( 2, 8, 0, 256, 0, 1, 0 ),
		new RunTableEntry( 2, 8, 0, 512, 0, -1, 0 ),
		new RunTableEntry( 2, 8, 0, 512, 0, 1, 0 ),
		new RunTableEntry( 2, 8, 0, 768, 0, -1, 0 ),
		new RunTableEntry( 2, 8, 0, 768, 0, 1, 0 ),
		new RunTableEntry( 2, 8, 0, 1024, 0, -1, 0 ),
		new RunTableEntry( 2, 8, 0, 1024, 0, 1, 0 ),
		new RunTableEntry( 2, 4, 4, 1, 1, -1, -1 ),
		new RunTableEntry( 2, 4, 4, 1, 1, +1, -1 ),
		new RunTableEntry( 2, 4, 4, 1, 1, -1, +1 ),
		new RunTableEntry( 2, 4, 4, 1, 1, +1, +1 ),
		new RunTableEntry( 2, 4, 4, 1, 17, -1, -1 ),
		new RunTableEntry( 2, 4, 4, 1, 17, +1, -1 ),
		new RunTableEntry( 2, 4, 4, 1, 17, -1, +1 ),
		new RunTableEntry( 2, 4, 4, 1, 17, +1, +1 ),
		new RunTableEntry( 2, 4, 4, 1, 33, -1, -1 ),
		new RunTableEntry( 2, 4, 4, 1, 33, +1, -1 ),
		new RunTableEntry( 2, 4, 4, 1, 33, -1, +1 ),
		new RunTableEntry( 2, 4, 4, 1, 33, +1, +1 ),
		new RunTableEntry( 2, 4, 4, 1, 49, -1, -1 ),
		new RunTableEntry( 2, 4, 4, 1, 49, +1, -1 ),
		new RunTableEntry( 2, 4, 4, 1, 49, -1, +1 ),
		new RunTableEntry( 2, 4, 4, 1, 49, +1, +1 ),
		new RunTableEntry( 2, 4, 4, 17, 1, -1, -1 ),
		new RunTableEntry( 2, 4, 4, 17, 1, +1, -1 ),
		new RunTableEntry( 2, 4, 4, 17, 1, -1, +1 ),
		new RunTableEntry( 2, 4, 4, 17, 1, +1, +1 ),
		new RunTableEntry( 2, 4, 4, 17, 17, -1, -1 ),
		new RunTableEntry( 2, 4, 4, 17, 17, +1, -1 ),
		new RunTableEntry( 2, 4, 4, 17, 17, -1, +1 ),
		new RunTableEntry( 2, 4, 4, 17, 17, +1, +1 ),
		new RunTableEntry( 2, 4, 4, 17, 33, -1, -1 ),
		new RunTableEntry( 2, 4, 4, 17, 33, +1, -1 ),
		new RunTableEntry( 2, 4, 4, 17, 33, -1, +1 ),
		new RunTableEntry( 2, 4, 4, 17, 33, +1, +1 ),
		new RunTableEntry( 2, 4, 4, 17, 49, -1, -1 ),
		new RunTableEntry( 2, 4, 4, 17, 49, +1, -1 ),
		new RunTableEntry( 2, 4, 4, 17, 49, -1, +1 ),
		new RunTableEntry( 2, 4, 4, 17, 49, +1, +1 ),
		new RunTableEntry( 2, 4, 4, 33, 1, -1, -1 ),
		new RunTableEntry( 2, 4, 4, 33, 1, +1, -1 ),
		new RunTableEntry( 2, 4, 4, 33, 1, -1, +1 ),
		new RunTableEntry( 2, 4, 4, 33, 1, +1, +1 ),
		new RunTableEntry( 2, 4, 4, 33, 17, -1, -1 ),
		new RunTableEntry( 2, 4, 4, 33, 17, +1, -1 ),
		new RunTableEntry( 2, 4, 4, 33, 17, -1, +1 ),
		new RunTableEntry( 2, 4, 4, 33, 17, +1, +1 ),
		new RunTableEntry( 2, 4, 4, 33, 33, -1, -1 ),
		new RunTableEntry( 2, 4, 4, 33, 33, +1, -1 ),
		new RunTableEntry( 2, 4, 4, 33, 33, -1, +1 ),
		new RunTableEntry( 2, 4, 4, 33, 33, +1, +1 ),
		new RunTableEntry( 2, 4, 4, 33, 49, -1, -1 ),
		new RunTableEntry( 2, 4, 4, 33, 49, +1, -1 ),
		new RunTableEntry( 2, 4, 4, 33, 49, -1, +1 ),
		new RunTableEntry( 2, 4, 4, 33, 49, +1, +1 ),
		new RunTableEntry( 2, 4, 4, 49, 1, -1, -1 ),
		new RunTableEntry( 2, 4, 4, 49, 1, +1, -1 ),
		new RunTableEntry( 2, 4, 4, 49, 1, -1, +1 ),
		new RunTableEntry( 2, 4, 4, 49, 1, +1, +1 ),
		new RunTableEntry( 2, 4, 4, 49, 17, -1, -1 ),
		new RunTableEntry( 2, 4, 4, 49, 17, +1, -1 ),
		new RunTableEntry( 2, 4, 4, 49, 17, -1, +1 ),
		new RunTableEntry( 2, 4, 4, 49, 17, +1, +1 ),
		new RunTableEntry( 2, 4, 4, 49, 33, -1, -1 ),
		new RunTableEntry( 2, 4, 4, 49, 33, +1, -1 ),
		new RunTableEntry( 2, 4, 4, 49, 33, -1, +1 ),
		new RunTableEntry( 2, 4, 4, 49, 33, +1, +1 ),
		new RunTableEntry( 2, 4, 4, 49, 49, -1, -1 ),
		new RunTableEntry( 2, 4, 4, 49, 49, +1, -1 ),
		new RunTableEntry( 2, 4, 4, 49, 49, -1, +1 ),
		new RunTableEntry( 2, 4, 4, 49, 49, +1, +1 ),
		new RunTableEntry( 3, 8, 8, 1, 1, -1, -1 ),
		new RunTableEntry( 3, 8, 8, 1, 1, +1, -1 ),
		new RunTableEntry( 3, 8, 8, 1, 1, -1, +1 ),
		new RunTableEntry( 3, 8, 8, 1, 1, +1, +1 ),
		new RunTableEntry( 3, 8, 8, 1, 257, -1, -1 ),
		new RunTableEntry( 3, 8, 8, 1, 257, +1, -1 ),
		new RunTableEntry( 3, 8, 8, 1, 257, -1, +1 ),
		new RunTableEntry( 3, 8, 8, 1, 257, +1, +1 ),
		new RunTableEntry( 3, 8, 8, 1, 513, -1, -1 ),
		new RunTableEntry( 3, 8, 8, 1, 513, +1, -1 ),
		new RunTableEntry( 3, 8, 8, 1, 513, -1, +1 ),
		new RunTableEntry( 3, 8, 8, 1, 513, +1, +1 ),
		new RunTableEntry( 3, 8, 8, 257, 1, -1, -1 ),
		new RunTableEntry( 3, 8, 8, 257, 1, +1, -1 ),
		new RunTableEntry( 3, 8, 8, 257, 1, -1, +1 ),
		new RunTableEntry( 3, 8, 8, 257, 1, +1, +1 ),
		new RunTableEntry( 3, 8, 8, 257, 257, -1, -1 ),
		new RunTableEntry( 3, 8, 8, 257, 257, +1, -1 ),
		new RunTableEntry( 3, 8, 8, 257, 257, -1, +1 ),
		new RunTableEntry( 3, 8, 8, 257, 257, +1, +1 ),
		new RunTableEntry( 3, 8, 8, 257, 513, -1, -1 ),
		new RunTableEntry( 3, 8, 8, 257, 513, +1, -1 ),
		new RunTableEntry( 3, 8, 8, 257, 513, -1, +1 ),
		new RunTableEntry( 3, 8, 8, 257, 513, +1, +1 ),
		new RunTableEntry( 3, 8, 8, 513, 1, -1, -1 ),
		new RunTableEntry( 3, 8, 8, 513, 1, +1, -1 ),
		new RunTableEntry( 3, 8, 8, 513, 1, -1, +1 ),
		new RunTableEntry( 3, 8, 8, 513, 1, +1, +1 ),
		new RunTableEntry( 3, 8, 8, 513, 257, -1, -1 ),
		new RunTableEntry( 3, 8, 8, 513, 257, +1, -1 ),
		new RunTableEntry( 3, 8, 8, 513, 257, -1, +1 ),
		new RunTableEntry( 3, 8, 8, 513, 257, +1, +1 ),
		new RunTableEntry( 3, 8, 8, 513, 513, -1, -1 ),
		new RunTableEntry( 3, 8, 8, 513, 513, +1, -1 ),
		new RunTableEntry( 3, 8, 8, 513, 513, -1, +1 ),
		new RunTableEntry( 3, 8, 8, 513, 513, +1, +1 ),
		new RunTableEntry( 4, 12, 12, 0, 0, -1, -1 ),
		new RunTableEntry( 4, 12, 12, 0, 0, +1, -1 ),
		new RunTableEntry( 4, 12, 12, 0, 0, -1, +1 ),
		new RunTableEntry( 4, 12, 12, 0, 0, +1, +1 ),
		new RunTableEntry( 5, 16, 16, 0, 0, -1, -1 ),
		new RunTableEntry( 5, 16, 16, 0, 0, +1, -1 ),
		new RunTableEntry( 5, 16, 16, 0, 0, -1, +1 ),
		new RunTableEntry( 5, 16, 16, 0, 0, +1, +1 )
	};
	/// <summary>
	/// A clear top bit in b marks the point as on-curve; the low 7 bits index Entries, so every
	/// byte value maps to an entry.
	/// </summary>
	internal static void DecodeRunEntry( BinaryStreamReader2 a, byte b, GlyphMetrics c ) {
		c.OnCurve = ( ( b & 128 ) == 0 );
		int l = ( ((int) b) & 127 );
		RunTableEntry s = Entries[ l ];
		using ( BitStreamReader2 x = new BitStreamReader2( new MemoryStream( a.ReadBytes( s.byteCount - 1 ) ), true ) ) {
			long y = x.ReadBits( s.xBits );
			long @as = x.ReadBits( s.yBits );
			// Example: index 26 is (2, 4, 4, 1, 17, −1, +1); payload nibbles 4 and 3 give X = −(4
			// + 1) = −5 and Y = +(3 + 17) = 20.
			c.X = (short) ( s.xSign * ( y + s.xOffset ) );
			c.Y = (short) ( s.ySign * ( @as + s.yOffset ) );
		}
	}
	/// <summary>
	/// Writes only the payload bits, not the code byte or any sign, because the entry chosen by b
	/// already carries the signs; for (−5, 20) under code 26 it writes 4 and 3.
	/// </summary>
	internal static void EncodeRunEntry( BitWriter2 a, byte b, TextCursor c ) {
		int l = ( ((int) b) & 127 );
		RunTableEntry s = Entries[ l ];
		a.WriteInt( Math.Abs( c.GetStartOffset(  ) ) - s.xOffset, s.xBits );
		a.WriteInt( Math.Abs( c.GetEndOffset(  ) ) - s.yOffset, s.yBits );
	}
	/// <summary>
	/// Returns an index from 0 to 127 and never sets the on-curve bit. Each branch starts at the
	/// (+,+) slot of its group, and the sign steps below move down by 1 for a negative a and by 2
	/// for a negative b.
	/// </summary>
	internal static byte ComputeRunCode( int a, int b ) {
		int c = Math.Abs( a );
		int l = Math.Abs( b );
		int x;
		// Pure y: 1280 = 5 × 256 is the reach of the five 8-bit bands. The increment for a
		// negative b cancels half of the later −2, giving slot 2s for a negative b and 2s + 1 for
		// a positive one.
		if ( c == 0 && l < 1280 ) {
			int s = ( ( l & 65280 ) >> 8 );
			x = ( 1 + 2 * s );
			if ( b < 0 ) {
				x++;
			}
		} else if ( c < 1280 && l == 0 ) {
			// Pure x: slot 11 + 2y drops to 10 + 2y when a is negative; b is 0 here, so there is
			// no further step.
			int y = ( ( c & 65280 ) >> 8 );
			x = ( 11 + 2 * y );
		} else if ( c > 4095 || l > 4095 ) {
			// Above 4095 a magnitude no longer fits in 12 bits, so the 16-bit entries 124–127 are
			// used.
			x = 127;
		} else if ( c > 768 || l > 768 ) {
			// Above 768, which is the 8-bit bands' reach of 513 + 255, the 12-bit entries 120–123
			// take over.
			x = 123;
		} else if ( c > 64 || l > 64 ) {
			// Both magnitudes are here in 1..768, because the zero cases were taken earlier; (c −
			// 1) >> 8 picks band offset 1, 257 or 513, so c = 300 gives band 1.
			int @as = ( ( ( c - 1 ) & 3840 ) >> 8 );
			int by = ( ( ( l - 1 ) & 3840 ) >> 8 );
			x = ( 87 + @as * 12 + by * 4 );
		} else {
			// Both magnitudes are in 1..64; (c − 1) >> 4 picks offset 1, 17, 33 or 49. For a = −5
			// and b = 20, bands 0 and 1 give 23 + 4 = 27, then 26 for the negative a.
			int cp = ( ( ( c - 1 ) & 240 ) >> 4 );
			int @do = ( ( ( l - 1 ) & 240 ) >> 4 );
			x = ( 23 + cp * 16 + @do * 4 );
		}
		if ( a < 0 ) {
			x--;
		}
		if ( b < 0 ) {
			x -= 2;
		}
		return (byte) x;
	}
}
