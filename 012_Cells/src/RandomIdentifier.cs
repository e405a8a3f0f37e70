using System;

/// <summary>
/// Holds a fixed 20-byte record that is written out as a Table packet.
/// </summary>
internal sealed class RandomIdentifier : Packet
{
	private readonly byte[] data;
	/// <summary>
	/// Constructs an instance with a zeroed 20-byte buffer.
	/// </summary>
	internal RandomIdentifier(PacketReader2 reader)
	{
		if (reader == null)
		{
			throw new ArgumentNullException("undo");
		}
		// The buffer is allocated before the reader is given it to fill.
		this.data = new byte[20];
		reader.AddSerializedArray(this.data);
	}

	/// <summary>
	/// Constructs an instance.
	/// </summary>
	/// <param name="layoutData">contains the serialized data</param>
	public RandomIdentifier(byte[] layoutData)
	{
		if (layoutData == null)
		{
			throw new ArgumentNullException("layoutData should not be null");
		}
		// The input is cloned so the caller cannot change the stored bytes later.
		this.data = (byte[])layoutData.Clone();
	}

	/// <summary>
	/// Returns a copy of the data.
	/// </summary>
	public byte[] CopyOfBytes()
	{
		return (byte[])data.Clone();
	}

	public override void WriteExtension(PacketWriter writer)
	{
		writer.WriteShortHeader(PacketTag.Table, data, false);
	}
}
