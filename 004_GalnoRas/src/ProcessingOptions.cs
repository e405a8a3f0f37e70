/// <summary>
/// Holds a numeric limit and an on/off flag, each read and written through same-named method
/// overloads.
/// </summary>
internal sealed class ProcessingOptions{
	private int _limit;
    private bool _isEnabled;

    public int Limit()
    {
        return _limit;
    }

    public void Limit(int value)
    {
        _limit = value;
    }

    public bool IsEnabled()
    {
        return _isEnabled;
    }

    public void IsEnabled(bool value)
    {
        _isEnabled = value;
    }
}
