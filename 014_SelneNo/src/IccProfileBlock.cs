/*
 * PSD resource with id 1039 that holds a profile in a MemoryStream and reports the profile's byte
 * length as its data size. JSON round-trips the profile through a byte-array property and the size
 * through its own field. WriteContent writes that many bytes, starting from the stream's start.
 */
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using SelneNo;

[JsonObject(MemberSerialization.OptIn)]
[Tag]
internal sealed class IccProfileBlock : PsdResource
{
	private MemoryStream profileStream;

	[JsonProperty]
	private int iccProfileSize;

	public MemoryStream GetProfileStream()
	{
		return profileStream;
	}

	public void SetProfileStream(MemoryStream stream)
	{
		profileStream = stream;
		// A null stream leaves the size at 0, so GetDataSize reports 0 and WriteContent writes
		// nothing.
		iccProfileSize = 0;
		if (profileStream != null)
		{
			iccProfileSize = (int)profileStream.Length;
		}
	}

	[JsonProperty]
	private byte[] SerializableMemoryStream
	{
		get
		{
			if (profileStream != null)
			{
				return profileStream.ToArray();
			}
			return null;
		}
		set
		{
			if (value != null)
			{
				profileStream = new MemoryStream(value);
			}
		}
	}

	public override int GetDataSize()
	{
		return iccProfileSize;
	}

	public override int __nfa74e152abbf41e67f20c2b3()
	{
		return 5;
	}

	[JsonConstructor]
	public IccProfileBlock()
	{
		SetId(1039);
	}

	protected override void WriteContent(StreamContainer container)
	{
		if (profileStream != null)
		{
			byte[] array = new byte[iccProfileSize];
			profileStream.Position = 0L;
			profileStream.Read(array, 0, iccProfileSize);
			container.Write(array);
		}
	}
}
