/*
 * Keeps a version string plus a serialized text form of a DocumentMetaInfoContext: the context
 * constructor serializes it through MetaInfoSerializer and copies its version, and ToContext
 * deserializes Data back.
 */
using GalnoRas.Watermark.Internal.MetaInfo;

internal sealed partial class DocumentMetaInfo
{
	private string version;

	private string data;

	public DocumentMetaInfo(DocumentMetaInfoContext context) : this()
	{
		Data = MetaInfoSerializer.Serialize(context);
		Version = context.Version;
	}

	public string Version
	{
		get
		{
			return version;
		}
		set
		{
			version = value;
		}
	}

	public string Data
	{
		get
		{
			return data;
		}
		set
		{
			data = value;
		}
	}

	internal DocumentMetaInfoContext ToContext()
	{
		return MetaInfoSerializer.Deserialize(Data);
	}
}
