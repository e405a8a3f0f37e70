internal abstract partial class ContextBase5
{
    internal ErrorLog options;
    internal StateNotifier notifier;
    internal ContextBase5.ContextOptions contextKind;
    public abstract bool Validate();
    protected ContextBase5() : this(new ErrorLog())
    {
    }
    /// <summary>
    /// Both constructors end in Initialize, and the protected parameterless one supplies a fresh
    /// ErrorLog.
    /// </summary>
    protected ContextBase5(ErrorLog log)
    {
        this.Initialize(log);
    }
}
