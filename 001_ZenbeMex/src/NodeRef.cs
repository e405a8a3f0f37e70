internal sealed partial class NodeRef : NodeBase2
{
	private readonly ArgumentList content;

	private readonly HeaderBlock signerInfo;

	private readonly Expression2 timestamp;

	private readonly OrderedMap2 certificateData;

	/// <summary>
	/// Null gives null, and an existing NodeRef is returned as is. Any other object is wrapped
	/// after conversion with ArgumentList.FromObject.
	/// </summary>
	public static NodeRef FromObject(object obj)
	{
		if (obj == null)
		{
			return null;
		}
		if (!(obj is NodeRef result))
		{
			return new NodeRef(ArgumentList.FromObject(obj));
		}
		return result;
	}

	public static NodeRef FromStream(SourceStream stream, bool flag)
	{
		return new NodeRef(ArgumentList.FromStream(stream, flag));
	}

	/// <summary>
	/// Differs from FromStream only in using ArgumentList.ReadFromStream to build the list.
	/// </summary>
	public static NodeRef FromStreamNoCopy(SourceStream stream, bool flag)
	{
		return new NodeRef(ArgumentList.ReadFromStream(stream, flag));
	}

	public HeaderBlock GetSignerInfo()
	{
		return signerInfo;
	}

	public Expression2 GetTimestamp()
	{
		return timestamp;
	}

	public OrderedMap2 GetCertificateData()
	{
		return certificateData;
	}

	/// <summary>
	/// The content list itself is reported as the content info.
	/// </summary>
	public override AsnObject GetContentInfo()
	{
		return content;
	}
}
