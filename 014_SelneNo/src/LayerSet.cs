/*
 * Serializes a set of PSD layers. WriteBody writes a header keyed by GetFirstCode, then the layer
 * block. The block holds a layer count, one record per layer, and afterwards the channel data of
 * every layer in the same order. The multiByteFormat argument selects 32-bit channel lengths when
 * it is 1 and 64-bit lengths otherwise.
 */
using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class LayerSet : ResourceBase, IBlockData
{
	private PsdLayer[] layers;

	private byte[] blockData;

	[System.Runtime.CompilerServices.SpecialName]
	public override int GetSecondCode()
	{
		return 1282552118;
	}

	[JsonProperty]
	public PsdLayer[] Layers
	{
		get
		{
			return layers;
		}
		set
		{
			layers = value;
		}
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int GetThirdCode()
	{
		return MeasureLength(layers.Length > 0 ? layers[0].GetHeader().Version : 1);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int GetFourthCode()
	{
		return 5;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override int GetFirstCode()
	{
		return 943868237;
	}

	byte[] IBlockData.__n4f9cdd3feb7cc0d281761ac0()
	{
		return blockData;
	}

	void IBlockData.__n0c0113f9564bfec2976bff1e(byte[] value)
	{
		blockData = value;
	}

	public override void WriteBody(StreamContainer container, int multiByteFormat)
	{
		// The flag passed to the header writer is set only when the second code counts as primary
		// and format 2 is in use.
		bool buffer = ResourceBase.IsPrimaryId(GetSecondCode()) && multiByteFormat == 2;
		WriteHeaderWithFlag(container, GetFirstCode(), buffer);
		WriteLayers(container, multiByteFormat);
	}

	/// <summary>
	/// Returns the byte count of the layer block alone by writing it to a throwaway memory stream.
	/// GetThirdCode measures with the version of the layers' header, as their record lengths do.
	/// </summary>
	internal int MeasureLength(int multiByteFormat)
	{
		using (StreamContainer container = new StreamContainer(new System.IO.MemoryStream(), true))
		{
			WriteLayers(container, multiByteFormat);
			return (int)container.Position;
		}
	}

	/// <summary>
	/// All records are written before any channel data, so each layer's channel bytes follow the
	/// records of every layer.
	/// </summary>
	private void WriteLayers(StreamContainer container, int multiByteFormat)
	{
		PsdLayer[] array = Layers;
		int num = (short)Layers.Length;
		container.Write(ByteOrderConverter.Int16ToBigEndianBytes((short)num));
		for (int i = 0; i < num; i++)
		{
			WriteLayerRecord(container, multiByteFormat, array[i]);
		}
		for (int j = 0; j < num; j++)
		{
			PsdLayer layer = array[j];
			int num2 = layer.GetChannels().Length;
			for (int k = 0; k < num2; k++)
			{
				layer.GetChannels()[k].bqur(container);
			}
		}
	}

	private void WriteLayerRecord(StreamContainer container, int multiByteFormat, PsdLayer layer)
	{
		container.Write(ByteOrderConverter.Int32ToBigEndianBytes(layer.GetTop()));
		container.Write(ByteOrderConverter.Int32ToBigEndianBytes(layer.GetLeft()));
		container.Write(ByteOrderConverter.Int32ToBigEndianBytes(layer.GetBottom()));
		container.Write(ByteOrderConverter.Int32ToBigEndianBytes(layer.GetRight()));
		int num = (ushort)layer.GetChannels().Length;
		container.Write(ByteOrderConverter.UInt16ToBigEndianBytes((ushort)num));
		for (int i = 0; i < num; i++)
		{
			container.Write(ByteOrderConverter.Int16ToBigEndianBytes(layer.GetChannels()[i].bqug()));
			int num2 = layer.GetChannels()[i].bqui();
			byte[] array = ((multiByteFormat != 1) ? ByteOrderConverter.Int64ToBigEndianBytes(num2) : ByteOrderConverter.Int32ToBigEndianBytes(num2));
			container.Write(array);
		}
		// Four fixed bytes precede the blend mode key.
		container.WriteByte(56);
		container.WriteByte(66);
		container.WriteByte(73);
		container.WriteByte(77);
		container.Write(ByteOrderConverter.Int32ToBigEndianBytes((int)(uint)layer.GetBlendModeKey()));
		container.WriteByte(layer.GetOpacity());
		container.WriteByte(layer.GetClipping());
		container.WriteByte((byte)layer.GetFlags());
		// A zero byte follows the flags.
		container.WriteByte(0);
		// Reserves a 4-byte placeholder for the extra-data length. It is back-patched after the
		// mask, blending ranges, name and resources are written.
		long position = container.Position;
		container.Write(new byte[4]);
		// A missing mask or missing blending ranges are written as a zero 32-bit length, so the
		// layout stays the same.
		if (layer.GetLayerMaskData() != null)
		{
			layer.GetLayerMaskData().__nd3f1a13c4599b0d859ef817a(container);
		}
		else
		{
			container.Write(ByteOrderConverter.Int32ToBigEndianBytes(0));
		}
		if (layer.GetLayerBlendingRanges() != null)
		{
			layer.GetLayerBlendingRanges().ccwl(container);
		}
		else
		{
			container.Write(ByteOrderConverter.Int32ToBigEndianBytes(0));
		}
		int num3 = PsdIoHelpers.WritePascalString(container, layer.GetName());
		// Pads the name to a multiple of 4 bytes: a 7-byte name gets 1 zero byte.
		if (num3 % 4 != 0)
		{
			container.Write(new byte[4 - num3 % 4]);
		}
		if (layer.GetResources() != null)
		{
			foreach (ResourceBase resource in layer.GetResources())
			{
				resource.WriteBody(container, multiByteFormat);
				// Each resource is padded by its GetThirdCode size modulo 4: a size of 10 adds 2
				// zero bytes.
				int num4 = resource.GetThirdCode() % 4;
				if (num4 != 0)
				{
					container.Write(new byte[4 - num4]);
				}
			}
		}
		long position2 = container.Position;
		container.Seek(position, SeekOrigin.Begin);
		// The length excludes the placeholder itself: a placeholder at 100 and an end at 160 give
		// 56.
		int value = (int)(position2 - position) - 4;
		container.Write(ByteOrderConverter.Int32ToBigEndianBytes(value));
		// Returning to the end leaves the stream positioned for the next record.
		container.Seek(position2, SeekOrigin.Begin);
	}
}
