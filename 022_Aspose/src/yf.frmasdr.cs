/*
 * Keeps one byte flag per element of d, which the base class reads and writes through the two kea
 * overloads.
 */
using System.Collections.Generic;

internal sealed class ByteFlagFilter : ByteFlagBase {
	private readonly byte[] flags;

	public ByteFlagFilter(ushort[] d, double[] scanline) : base(d, scanline) {
		this.flags = new byte[d.Length];
	}

	/// <summary>
	/// Zeroes every flag before the base kdz runs.
	/// </summary>
	public override void kdz() {
		for (int i = 0; i < this.flags.Length; i++) {
			this.flags[i] = 0;
		}

		base.kdz();
	}

	protected override int kea(int x) {
		return this.flags[x];
	}

	protected override void kea(int x, byte val) {
		this.flags[x] = val;
	}

	public override void FillFromBuffer(IList<byte> output, int offset, int width, int channels) {
		aiiz(null, output, ref offset, width, channels);
	}
}
