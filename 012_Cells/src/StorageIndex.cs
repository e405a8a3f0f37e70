using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;

/// <summary>
/// Packet store with a fixed header followed by an index of 20-byte entries, each a 16-byte GUID
/// plus a 4-byte absolute offset.
/// </summary>
internal sealed class StorageIndex
{
	private Guid _guid;
	private ShapeList _Packets = new ShapeList();

	internal StorageIndex()
	{
	}

	/// <summary>
	///     Initializes the instance of the class with <see cref="Stream"/>.
	/// </summary>
	/// <param name="stream"><see cref="Stream"/> for initializing.</param>
	internal StorageIndex(Stream stream)
	{
		stream.Position = 0;
		BinaryReader reader = new BinaryReader(stream, Encoding.Unicode);

		//Read BOM.
		reader.ReadUInt16();

		// A nonzero format type leaves the instance empty, with no packets and an empty GUID.
		if (reader.ReadUInt16() != 0)
			return;

		//Version.
		reader.ReadUInt32();

		_guid = new Guid(reader.ReadBytes(16));

		int count = reader.ReadInt32();

		long remaining = stream.Length - stream.Position;
		// Each index entry takes 20 bytes, so a count that could not fit in the rest of the stream
		// is rejected before any arrays are allocated.
		if (count < 0 || count > remaining / 20)
			throw new InvalidDataException();

		Guid[] guids = new Guid[count];
		int[] positions = new int[count];
		for (int i = 0; i < count; i++)
		{
			guids[i] = new Guid(reader.ReadBytes(16));
			positions[i] = reader.ReadInt32();
			// Offsets are absolute stream positions and must fall inside the stream.
			if (positions[i] < 0 || positions[i] > stream.Length)
				throw new InvalidDataException();
		}

		// Packets are read in a second pass because every index entry must be read before seeking
		// to the packet bodies.
		for (int i = 0; i < count; i++)
		{
			reader.BaseStream.Position = positions[i];
			_Packets.Add(new DataPacket(guids[i], reader));
		}
	}

	/// <summary>
	///     Converts the instance into the <see cref="Stream"/>.
	/// </summary>
	/// <param name="stream"><see cref="Stream"/> that will contain the serialized object.</param>
	internal void Save(Stream stream)
	{
		BinaryWriter writer = new BinaryWriter(stream, Encoding.Unicode);

		//Byte Order Marker.
		writer.Write((ushort)0xFFFE);

		//FormatType.
		writer.Write((ushort)(0));

		//FormatVersion.
		writer.Write((uint)131333);

		//ApplicationType.
		writer.Write(_guid.ToByteArray());

		//PacketCount.
		writer.Write(_Packets.Count);

		// Packet bodies begin right after the index. For example, the header is 28 bytes, so with
		// 3 packets the first body sits at 28 + 60 = 88.
		int posDelta = (int)stream.Position + 20 * _Packets.Count;

		//We write the data body in the separate stream.
		MemoryStream buf = new MemoryStream();

		for (int i = 0; i < _Packets.Count; i++)
		{
			//Packets.ID.
			writer.Write(_Packets[i].GetId().ToByteArray());

			// Each offset is the body start plus the bytes already buffered, which keeps the
			// offsets in the same order as the index.
			int position = posDelta + (int)buf.Length;

			writer.Write(position);
			byte[] data = _Packets[i].GetData();
			buf.Write(data, 0, data.Length);
		}

		// Only the used length is written, because GetBuffer can return a larger backing array.
		stream.Write(buf.GetBuffer(), 0, (int)buf.Length);
	}

	/// <summary>
	/// 	Gets the packet collection
	/// </summary>
	/// <returns>ShapeList object</returns>
	internal ShapeList GetEntries()
	{
		return _Packets;
	}

}
