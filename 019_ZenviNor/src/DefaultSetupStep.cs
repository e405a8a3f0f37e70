/// <summary>
/// Prepare reads one integer, and ClearStream writes integer zero.
/// </summary>
internal class DefaultSetupStep : RevolvedSurfaceReader
{
    protected override void Prepare()
    {
        ReadInt();
    }

    protected override void ClearStream()
    {
        reader.WriteInteger(0);
    }
}
