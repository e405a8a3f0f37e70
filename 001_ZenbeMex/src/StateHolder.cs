/// <summary>
/// Holds a BorderKeys payload and an enabled flag on top of RangeBase; a new instance starts
/// enabled with no payload set.
/// </summary>
internal sealed class StateHolder : RangeBase
{
    internal StateHolder()
    {
        SetEnabled(true);
    }

    internal BorderKeys GetPayload()
    {
        return mPayload;
    }

    internal void SetPayload(BorderKeys payload)
    {
        mPayload = payload;
    }

    internal bool IsEnabled()
    {
        return mIsEnabled;
    }

    internal void SetEnabled(bool enabled)
    {
        mIsEnabled = enabled;
    }

    private BorderKeys mPayload;
    private bool mIsEnabled;
}
