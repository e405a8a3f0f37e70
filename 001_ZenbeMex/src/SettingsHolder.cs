/// <summary>
/// Holds a log sink that starts as DefaultLogSink.Instance. Setting null is allowed, and the getter
/// then restores that default.
/// </summary>
internal class SettingsHolder
{
    private ILogSink _paint = DefaultLogSink.Instance;

    public SettingsHolder()
    {
    }

    public ILogSink GetSettings()
    {
        if (_paint == null)
            _paint = DefaultLogSink.Instance;
        return _paint;
    }

    public void SetSettings(ILogSink value)
    {
        _paint = value;
    }
}
