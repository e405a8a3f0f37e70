using System.Collections.Generic;

/// <summary>
/// TIFF image interleaved by pixel values
/// </summary>
internal sealed class SegmentDecoder : TiffDecoderBase
{
	#region private fields

	private int level;

	#endregion

	#region public methods

	/// <summary>
	/// Gets the decoding level.
	/// </summary>
	/// <returns>The level.</returns>
	public int GetLevel()
	{
		return this.level;
	}

	/// <summary>
	/// Sets the decoding level.
	/// </summary>
	/// <param name="value">The level.</param>
	public void SetLevel(int value)
	{
		this.level = value;
	}

	/// <summary>
	/// Prepares the tiff data.
	/// </summary>
	/// <param name="reader">The strip reader.</param>
	public override void Prepare(TiffStripReader2 reader)
	{
		// A fresh code stream decoder built at the current level replaces any earlier one, so
		// SetLevel must be called before Prepare.
		this.dknt = new CodeStreamDecoder(reader, this.GetLevel());
		this.dknt.OnReset();
	}

	/// <summary>
	/// Reads the specified offset.
	/// </summary>
	/// <param name="offsets">The offsets.</param>
	/// <param name="x">The x.</param>
	/// <returns>
	/// The decoded entry.
	/// </returns>
	public override LayerEntry4 Decode(IList<byte> offsets, int x)
	{
		// Prepare must run first, or there is no decoder to use.
		return this.dknt.fiiq(offsets, x);
	}

	#endregion
}
