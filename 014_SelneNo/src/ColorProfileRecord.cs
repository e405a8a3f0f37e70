/*
 * PSD image resource with id 1041 that carries a single profile byte. Its data size is 1, and
 * WriteContent writes just that byte.
 */
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
[TagAttribute]
internal sealed class ColorProfileRecord : PsdResource
{
	private byte profile;

	[JsonConstructor]
	public ColorProfileRecord()
	{
		SetId(1041);
	}

	public override int GetDataSize()
	{
		return 1;
	}

	public override int __nfa74e152abbf41e67f20c2b3()
	{
		return 5;
	}

	[JsonProperty]
	public byte Profile
	{
		get
		{
			return profile;
		}
		set
		{
			profile = value;
		}
	}

	protected override void WriteContent(SelneNo.StreamContainer stream)
	{
		stream.WriteByte(Profile);
	}
}
