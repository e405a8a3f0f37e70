/*
 * Decodes hexadecimal text into bytes, two digits per byte, skipping NUL and whitespace and
 * stopping at '>'. Without ignoreErrors, both an early end of input and any other character throw.
 * With it, stray characters are skipped and end of input ends the data.
 */
using System.IO;

internal sealed class HexStream : BaseTokenReader {
	
	private readonly bool ignoreErrors;
	
	private bool endReached;
	
	private int lastCharacter = -1;
	
	public HexStream(Stream stream, bool ignoreErrors = false) : 
			base(stream) {
		this.ignoreErrors = ignoreErrors;
	}
	
	/// <summary>
	/// Once '&gt;' or end of input has been seen, endReached makes every later call return -1
	/// without reading further.
	/// </summary>
	public override int ReadByte() {
		if (this.endReached) {
			return -1;
		}
		int high = this.ReadNibble();
		if ((high == -1)) {
			return -1;
		}
		int low = this.ReadNibble();
		// An odd final digit gets a zero low nibble, so "7>" yields 0x70.
		if ((low == -1)) {
			low = 0;
		}
		return (((high << 4) | low) & 255);
	}
	
	private int ReadNibble() {
		while (true) {
			int value = base.ReadByte();
			switch (value) {
				case -1:
					// The flag is set before the throw, so later calls return -1 rather than throw
					// again.
					this.endReached = true;
					if ((this.ignoreErrors == false)) {
						throw new System.ArgumentException(StringTable.GetString(1522694009));
					}
					return -1;
				case 0:
				case 9:
				case 10:
				case 12:
				case 13:
				case 32:
					this.lastCharacter = value;
					continue;
				case 62:
					this.endReached = true;
					return -1;
				case 48:
					return 0;
				case 49:
					return 1;
				case 50:
					return 2;
				case 51:
					return 3;
				case 52:
					return 4;
				case 53:
					return 5;
				case 54:
					return 6;
				case 55:
					return 7;
				case 56:
					return 8;
				case 57:
					return 9;
				case 65:
				case 97:
					return 10;
				case 66:
				case 98:
					return 11;
				case 67:
				case 99:
					return 12;
				case 68:
				case 100:
					return 13;
				case 69:
				case 101:
					return 14;
				case 70:
				case 102:
					return 15;
				default:
					// With ignoreErrors set, a non-hex character is skipped like whitespace.
					if ((!this.ignoreErrors)) {
						throw new System.ArgumentException((((StringTable.GetString(1522693964) + value) 
										+ StringTable.GetString(1522693944))));
					}
					this.lastCharacter = value;
					continue;
			}
		}
	}
}
