/*
 * Binary payload for channel data stored in one of two forms, chosen by a flag: a ChannelTable2
 * codec when discrete, a ToneCurveSet otherwise. The body is one flag byte followed by the active
 * codec's joined buffers, padded from the flag byte's position. Loading from bytes reads the flag
 * from the first byte and hands the bytes after it to the codec for that form.
 */
using System;
using SelneNo;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class ChannelContainer : BinaryPayload
{
	[JsonProperty]
	private byte[][] channelsData;

	[JsonProperty]
	private int maxChannelCount;

	[JsonProperty]
	private bool isDataStoredDiscretely;

	[JsonProperty]
	private ChannelTable2 discreteManager;

	[JsonProperty]
	private ToneCurveSet continuousManager;

	[JsonConstructor]
	public ChannelContainer(int maxChannelCount)
	{
		this.maxChannelCount = maxChannelCount;
		SetStoredDiscretely(true);
		CreateManagers();
	}

	/// <summary>
	/// Needs at least two bytes: an empty array fails on data[0] and a one-byte array fails on the
	/// copy length in LoadChannelData. The codecs are created before loading because
	/// LoadChannelData goes through GetManager.
	/// </summary>
	public ChannelContainer(byte[] data)
	{
		maxChannelCount = 4;
		Data = data;
		SetStoredDiscretely(System.Convert.ToBoolean(data[0]));
		EnsureChannelsData();
		CreateManagers();
		LoadChannelData(data);
	}

	public override int GetTypeSignature()
	{
		return 1668641398;
	}

	public override int GetSerializedSize()
	{
		byte[] data = GetManager().JoinBuffers();
		return PaddingHelper.AlignTo4(1 + data.Length);
	}

	public override int GetFixedHeaderSize()
	{
		return 4;
	}

	public bool IsStoredDiscretely()
	{
		return isDataStoredDiscretely;
	}

	/// <summary>
	/// Acts only on a change of value; channelsData is allocated once and never reset.
	/// </summary>
	public void SetStoredDiscretely(bool value)
	{
		if (value != isDataStoredDiscretely)
		{
			isDataStoredDiscretely = value;
			EnsureChannelsData();
		}
	}

	public byte[] GetChannelData(int index)
	{
		return channelsData[index];
	}

	public ChannelCodec GetManager()
	{
		if (IsStoredDiscretely())
		{
			return discreteManager;
		}
		return continuousManager;
	}

	public override void WriteBody(StreamContainer stream, int version)
	{
		bcdy(stream);
		// The position is taken before the flag byte, so the padding counts the flag byte as well
		// as the buffers.
		long position = stream.Position;
		stream.Write(new byte[1] { System.Convert.ToByte(isDataStoredDiscretely) });
		byte[] array = GetManager().JoinBuffers();
		stream.Write(array);
		PaddingHelper.PadStream(stream, position);
	}

	public ChannelCodec ResolveManager()
	{
		if (IsStoredDiscretely())
		{
			return discreteManager;
		}
		return continuousManager;
	}

	private void LoadChannelData(byte[] data)
	{
		// Drops the flag byte and the final byte; a 10-byte input passes bytes 1 to 8, which is 8
		// bytes.
		byte[] array = new byte[data.Length - 2];
		System.Array.Copy(data, 1, array, 0, array.Length);
		GetManager().SetChannelData(array);
	}

	private void EnsureChannelsData()
	{
		if (channelsData == null)
		{
			channelsData = new byte[maxChannelCount][];
		}
	}

	private void CreateManagers()
	{
		continuousManager = new ToneCurveSet(maxChannelCount);
		discreteManager = new ChannelTable2(maxChannelCount);
	}
}
