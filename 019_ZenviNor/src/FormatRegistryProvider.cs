/// <summary>
/// Describes a voice-duration datatype. It reports its format name, maps to the VoiceDuration CSS
/// property and does not support streaming. Its default codec and a shared static registry are both
/// tied to the same fjss value; the registry is filled once in the static constructor, with a
/// single "VOICEDURATION" entry.
/// </summary>
internal sealed class FormatRegistryProvider : DictionaryObjectReaderBase
{
	private static Registry2<CodedValue> registry;

	static FormatRegistryProvider()
	{
		registry = new Registry2<CodedValue>();
		registry.droj("VOICEDURATION", StyleCatalog.Primitives2.fjss);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override string FormatName()
	{
		return "VoiceDurationDatatype";
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override CssProperty DefaultDuration()
	{
		return CssProperty.VoiceDuration;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override bool SupportsStreaming()
	{
		return false;
	}

	public override CodedValue GetDefaultCodec()
	{
		return StyleCatalog.Primitives2.fjss;
	}

	public override Registry2<CodedValue> GetObjectFactory()
	{
		return registry;
	}
}
