/// <summary>
/// Record that reads one Int32 from its parameters when it is created, casts it to FitMode and
/// exposes it as a read-only level.
/// </summary>
internal sealed class LevelRecord : RecordParser4
{
    private FitMode m_level;

    public LevelRecord()
    {
    }

    protected override void OnCreated()
    {
        Level((FitMode)GetParameters().ReadInt32());
    }

    public FitMode Level()
    {
        return m_level;
    }

    private void Level(FitMode level)
    {
        m_level = level;
    }
}
