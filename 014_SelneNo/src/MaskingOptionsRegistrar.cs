using SelneNo.Masking.Options;

internal static class MaskingOptionsRegistrar
{
    private static int registered;
    private static readonly object registerLock = new object();

    public static void RegisterOnce()
    {
        // The lock lets only the first caller register, even under concurrent calls.
        // Later callers wait until that registration has finished.
        lock (registerLock)
        if (registered == 0)
        {
            registered = 1;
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
