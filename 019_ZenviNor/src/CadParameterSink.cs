/// <summary>
/// Base class that passes parameter values on to an object writer.
/// </summary>
internal abstract class CadParameterSink
{
    private CadObjectWriter target;
    /// <summary>
    /// Initializes a new instance
    /// </summary>
    /// <param name="writer">Writer that receives the values</param>
    public CadParameterSink(CadObjectWriter writer)
    {
        SetTarget(writer);
    }

    /// <summary>
    /// Gets the writer
    /// </summary>
    protected CadObjectWriter GetTarget()
    {
        return this.target;
    }

    private void SetTarget(CadObjectWriter writer)
    {
        this.target = writer;
    }

    public virtual void OnFlagChanged(bool value)
    {
    }

    public virtual void OnIndexChanged(int index)
    {
    }

    public virtual void OnEnabledChanged(bool value)
    {
    }

    public virtual void OnVisibleChanged(bool value)
    {
    }

    public virtual void OnLockChanged(bool value)
    {
        // The lock state is written as a single flag.
        this.GetTarget().WriteFlag(value);
    }

    public virtual void OnStyleChanged(bool enabled, byte value)
    {
    }

    public virtual void OnModeChanged(byte mode)
    {
    }

    public virtual void OnRangeChanged(
        int index,
        byte mode,
        bool first,
        bool second,
        bool third)
    {
    }

    public virtual void OnPlotTypeChanged(byte type)
    {
    }
    
    public virtual void OnValueChanged(long value)
    {
        this.GetTarget().WriteInt64(value);
    }

}
