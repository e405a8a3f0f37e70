/// <summary>
/// Overrides two hooks: one calls ReadCount, and the other writes a 64-bit zero through reader.
/// </summary>
internal sealed class TimerState : LineTypeTableLoader
{
    protected override void OnBeforeWrite()
    {
        int handle = ReadCount();
    }

    protected override void OnPrepareRead()
    {
        reader.WriteInt64(0);
    }

}
