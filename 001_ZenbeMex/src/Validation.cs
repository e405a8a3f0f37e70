/*
 * Holds three small helpers: a four-field container, a mapper that replaces every occurrence of
 * one string with another or with spaces, and an abstract binding base that stores an owner and a
 * settable value and reports whether that value needs releasing.
 */
using System;

#nullable disable
internal sealed class Quadruple<T0, T1, T2, T3>
{
    public T0 First;
    public T1 Second;
    public T2 Third;
    public T3 Fourth;
}

internal sealed class StringReplacer : IStringMapper
{
    private readonly string search;
    private readonly string replacement;

    public StringReplacer(string search, string replacement, bool blankOut = false)
    {
        this.search = TextUtility.cnuz(search, StringTable.cgza(1247607549));
        string str;
        if (!blankOut)
            str = replacement ?? string.Empty;
        else
            str = new string(' ', search.Length);
        this.replacement = str;
    }

    /// <summary>
    /// Replaces every non-overlapping occurrence, left to right.
    /// </summary>
    public string MapText(string text) => text.Replace(this.search, this.replacement);

    public override string ToString()
    {
        return StringTable.cgza(1247607530) + this.replacement + StringTable.cgza(1247607524) + this.search + StringTable.cgza(1247607498);
    }
}

internal abstract class BindingSource2
{
    private readonly ContextHandle owner;
    private object value;

    public abstract System.Type GetDeclaredType();

    public abstract System.Type GetValueType();

    public abstract ServiceKind CreateAccessor();

    protected BindingSource2(ContextHandle owner) => this.owner = owner;

    public ContextHandle GetOwner() => this.owner;

    public object GetValue() => this.value;

    public void SetValue(object value) => this.value = value;

    public bool RequiresRelease()
    {
        // An unknown value type counts as needing release.
        return this.GetValueType() == null || typeof (IDisposable).IsAssignableFrom(this.GetValueType()) || typeof (ManagedResource).IsAssignableFrom(this.GetValueType());
    }
}
