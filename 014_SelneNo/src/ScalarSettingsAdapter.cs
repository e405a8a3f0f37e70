/// <summary>
/// Exposes border settings through the metrics interface.
/// </summary>
[Label]
internal sealed class ScalarSettingsAdapter : IMetrics
{
    private BorderSettings _baseInstance;

    /// <summary>
    /// Initializes a new instance of the <see cref="ScalarSettingsAdapter" /> class.
    /// </summary>
    public ScalarSettingsAdapter()
    {
        _baseInstance = new BorderSettings();
        _baseInstance.SetPriority(50);
    }

    internal ScalarSettingsAdapter(BorderSettings baseInstance)
    {
        _baseInstance = baseInstance;
    }

    public double GetScale()
    {
        return _baseInstance.GetScale();
    }

    public void SetScale(double value)
    {
        _baseInstance.SetScale(value);
    }

    public int GetDepth()
    {
        return _baseInstance.GetDepth();
    }

    public void SetDepth(int value)
    {
        _baseInstance.SetDepth(value);
    }

    public int GetPriority()
    {
        return _baseInstance.GetPriority();
    }

    public void SetPriority(int value)
    {
        _baseInstance.SetPriority(value);
    }
}
