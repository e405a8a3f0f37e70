/// <summary>
/// Abstract decoder base tied to SettingsData that only forwards its four constructor arguments to
/// DecoderBase3.
/// </summary>
internal abstract class ObjectStateBase : DecoderBase3<SettingsData>
{
	protected ObjectStateBase(SettingsData settings, ByteSource2 source, IntRect bounds, BufferFactory3 factory)
		: base(settings, source, bounds, factory)
	{
	}
}
