internal sealed partial class MergeOptions
{
    private void SetMode(MergeMode mode)
    {
        _mode = mode;
    }
}
