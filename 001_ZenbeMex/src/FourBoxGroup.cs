/*
 * Holds four DerBitString values in a fixed order. They are either read one after another from a
 * PeekableStream or built from four BigNumbers, and WriteTo emits them in that same order.
 */
using System;

internal sealed class FourBoxGroup : Asn1Object, ILabeled {
	private readonly DerBitString primary;
	private readonly DerBitString secondary;
	private readonly DerBitString tertiary;
	private readonly DerBitString quaternary;
	public FourBoxGroup(PeekableStream stream) {
		// Each constructor call consumes the next item from the stream, so the order of these four
		// lines sets which value lands in which field.
		primary = new DerBitString(stream);
		secondary = new DerBitString(stream);
		tertiary = new DerBitString(stream);
		quaternary = new DerBitString(stream);
	}
	public FourBoxGroup(BigNumber left, BigNumber top, BigNumber width, BigNumber height) {
		primary = new DerBitString(left);
		secondary = new DerBitString(top);
		tertiary = new DerBitString(width);
		quaternary = new DerBitString(height);
	}
	public string Label() {
		return StringTable2.Lookup(-2077981620);
	}
	/// <summary>
	/// Any exception from the base encoding is swallowed and null is returned, so callers must
	/// handle a null array.
	/// </summary>
	public override byte[] aiya() {
		try {
			return base.aiya();
		} catch (Exception) {
			// Quiet.
			return null;
		}
	}
	public override void WriteTo(BinaryObjectWriter writer) {
		writer.czdj(new Asn1Object[] { primary, secondary, tertiary, quaternary });
	}
	public BigNumber GetTertiary() {
		return tertiary.GetBits();
	}
	public BigNumber GetPrimary() {
		return primary.GetBits();
	}
	public BigNumber GetSecondary() {
		return secondary.GetBits();
	}
	public BigNumber GetQuaternary() {
		return quaternary.GetBits();
	}
}
