/// <summary>
/// Every member forwards to the handler from EmbeddedResourceLoader, passing the loader's resource
/// stream and a pooled string key. Results are cast to decimal, string or bool, and instance
/// members also pass this to the handler.
/// </summary>
[izf]
internal sealed class RemoteConfigReader
{
	public void WriteRecord(string name, string value)
	{
		// Arguments are packed in order: this instance, name, value.
		object[] args = new object[3] { this, name, value };
		EmbeddedResourceLoader.GetHandler().bjmc(EmbeddedResourceLoader.GetResourceStream(), StringPool.Lookup(-188667140), args);
	}

	public static decimal ReadMaxSize()
	{
		// Unboxing to decimal throws if the handler returns null or any other boxed type.
		return (decimal)EmbeddedResourceLoader.GetHandler().bjlw(EmbeddedResourceLoader.GetResourceStream(), StringPool.Lookup(-188667219));
	}

	public static decimal ReadMinSize()
	{
		return (decimal)EmbeddedResourceLoader.GetHandler().bjlw(EmbeddedResourceLoader.GetResourceStream(), StringPool.Lookup(-188667449));
	}

	public string ReadName()
	{
		return (string)EmbeddedResourceLoader.GetHandler().bjlw(EmbeddedResourceLoader.GetResourceStream(), StringPool.Lookup(-188667475), this);
	}

	public static bool ReadEnabled()
	{
		return (bool)EmbeddedResourceLoader.GetHandler().bjlw(EmbeddedResourceLoader.GetResourceStream(), StringPool.Lookup(-188667367));
	}
}
