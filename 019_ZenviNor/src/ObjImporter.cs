/*
 * CanLoad parses the stream with ReadObj's flag set to true and accepts the stream if any vertex
 * was read. Load parses it with the flag set to false and wraps the result in an ObjImage.
 */
using ZenviNor;
using ZenviNor.FileFormats.Obj;

internal sealed class ObjImporter : IImageLoader2
{
	public Image Load(StreamContainer stream, LoadOptions loadOptions)
	{
		HandlerRegistry2.DisposeStream<ObjImage>(stream, 2);
		return new ObjImage(new ObjFormatReader().ReadObj(stream, false));
	}

	public bool CanLoad(StreamContainer stream, LoadOptions loadOptions)
	{
		return new ObjFormatReader().ReadObj(stream, true).Vertices.Count > 0;
	}

	static ObjImporter()
	{
		HandlerRegistry2.RegisterEntry(2, 384756, 5642910, -130);
	}
}
