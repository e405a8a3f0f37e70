/// <summary>
/// Reads and discards one int through ReadInt when reading starts.
/// </summary>
internal class ChainedRecordBase : SurfaceBodyReader
{
    protected override void OnReadStart()
    {
        ReadInt();
    }
}
