/*
 * Registers the masking serializers once per process. The lock and flag make repeated or
 * concurrent calls do nothing after the first. One serializer instance is shared by all three
 * masking-options types, and each argument type gets its own serializer.
 */
using SelneNo.Masking.Options;

internal static class MaskingOptionsRegistrar
{
	private static int registered;
	private static readonly object registerLock = new object();

	public static void RegisterMaskingOptions()
	{
		lock (registerLock)
		if (registered == 0)
		{
			registered = 1;
			MaskingOptionsSerializer val = new MaskingOptionsSerializer();
			SerializerRegistry2.RegisterSerializer<MaskingOptions>(val);
			SerializerRegistry2.RegisterSerializer<GraphCutMaskingOptions>(val);
			SerializerRegistry2.RegisterSerializer<AutoMaskingGraphCutOptions>(val);
			SerializerRegistry2.RegisterSerializer<AutoMaskingArgs>(new AutoMaskingArgsSerializer());
			SerializerRegistry2.RegisterSerializer<ManualMaskingArgs>(new ManualMaskingArgsSerializer());
			SerializerRegistry2.RegisterSerializer<AssumedObjectData>(new AssumedObjectDataSerializer());
		}
	}
}
