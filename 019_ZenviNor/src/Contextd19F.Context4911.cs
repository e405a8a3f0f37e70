/// <summary>
/// Reads a count before each block and writes a zero 64-bit count.
/// </summary>
internal sealed class ResetHandler : BlockTableHandler
{
    protected override void ReadBlockPrefix()
    {
        ReadCount();
    }

    protected override void WriteBlockPrefix()
    {
        reader.WriteInt64(0L);
    }
}
