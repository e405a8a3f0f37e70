/// <summary>
/// Abstract element that always reports ValueKind4.Function and keeps the EvalContext it was
/// constructed with. IsReady and IsActive always return true, and SetReady ignores its argument.
/// </summary>
internal abstract class BaseFunction : ElementBase
{
    protected readonly EvalContext coords;
    protected double scale;
    protected bool isEnabled = true; protected Cell2 stroke;
    /// <summary>
    /// Starts at -1, which is what GetSelectedIndex returns unless something else is stored.
    /// </summary>
    protected int selectedIndex = -1;
    protected BaseFunction(EvalContext a)
    {
        coords = a;
    }
    public abstract ElementBase Bind(EvalContext p0);
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsReady()
    {
        return true;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public void SetReady(bool a) { }
    /// <summary>
    /// coords is readonly and held by reference, so its bkye and bkyf are overwritten in place
    /// rather than the context being replaced. Every holder of that same instance sees the change.
    /// Passing the held context itself does nothing.
    /// </summary>
    public void Assign(EvalContext a)
    {
        if (a != coords)
        {
            coords.bkye = a.bkye;
            coords.bkyf = a.bkyf;
        }
    }
    [System.Runtime.CompilerServices.SpecialName]
    public ValueKind4 Kind()
    {
        return ValueKind4.Function;
    }
    public int GetSelectedIndex()
    {
        BaseFunction a = this;
        return a.selectedIndex;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public Cell2 GetStroke()
    {
        BaseFunction a = this;
        return a.stroke;
    }
    [System.Runtime.CompilerServices.SpecialName]
    public bool IsActive()
    {
        return true;
    }
}
