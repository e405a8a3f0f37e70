using System.Threading;
using SelneNo.Masking.Options;

internal static class MaskingOptionsRegistrar
{
    private static int registered;

    public static void RegisterOnce()
    {
        // Interlocked.Exchange lets only the first caller register, even under concurrent calls.
        // Later callers return at once, possibly before that registration has finished.
        if (Interlocked.Exchange(ref registered, 1) == 0)
        {
            // One serializer instance serves all three options types.
            MaskingOptionsSerializer serializer = new MaskingOptionsSerializer();
            ConverterRegistry.Register<MaskingOptions>(serializer);
            ConverterRegistry.Register<GraphCutMaskingOptions>(serializer);
            ConverterRegistry.Register<AutoMaskingGraphCutOptions>(serializer);
            ConverterRegistry.Register<AutoMaskingArgs>(new AutoMaskingArgsSerializer());
            ConverterRegistry.Register<ManualMaskingArgs>(new ManualMaskingArgsSerializer());
            ConverterRegistry.Register<AssumedObjectData>(new lj());
        }
    }
}
