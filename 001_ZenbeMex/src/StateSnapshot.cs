/// <summary>
/// WriteToken turns data into the stored multiplier entry via eoje; WriteRaw combines data with
/// that entry via eojf and writes the result back into data.
/// </summary>
internal sealed class StateSnapshot : ITokenWriter
{
    private GcmMath.MultiplierEntry multiplier;
    internal static bool IsSupported() => false;
    public void WriteToken(byte[] data)
    {
        GcmMath.eoje(data, out multiplier);
    }
    public void WriteRaw(byte[] data)
    {
        GcmMath.eoje(data, out var entry);
        GcmMath.eojf(ref entry, ref multiplier);
        GcmMath.eoje(ref entry, data);
    }
}
