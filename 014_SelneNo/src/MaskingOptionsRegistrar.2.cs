using System.Threading;
using SelneNo.Masking.Options;

internal static class MaskingOptionsRegistrar
{
	private static int registered;

	public static void RegisterMaskingOptions()
	{
		if (Interlocked.Exchange(ref registered, 1) == 0)
		{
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
