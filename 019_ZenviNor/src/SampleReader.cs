/// <summary>
/// Reports the Multiply blend mode and always counts as terminated, and FirstByte returns the first
/// payload byte.
/// </summary>
internal sealed class SampleReader : StyleNodeBase
{
    internal override BlendMode GetPropertyValue()
    {
        return BlendMode.Multiply;
    }

    internal byte FirstByte()
    {
        return GetPayload()[0];
    }

    internal override bool IsTerminated()
    {
        return true;
    }
}
