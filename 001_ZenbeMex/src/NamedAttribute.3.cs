/// <summary>
/// A property item that carries a name.
/// </summary>
internal sealed class NamedAttribute : PropertyItem2
{
    private readonly string mName;

    /// <summary>
    /// The base constructor has already taken the value; an unevaluated value is evaluated here
    /// before the name is stored.
    /// </summary>
    internal NamedAttribute(string name, EvalResult value, bool flag) : base(value, flag)
    {
        if (!value.IsEvaluated())
            value.Evaluate();
        mName = name;
    }

    internal NamedAttribute(string name, EvalResult value) : this(name, value, false)
    {
    }

    /// <summary>
    /// The kind-based overloads build a new EvalResult from the kind, which passes through the same
    /// evaluation step.
    /// </summary>
    internal NamedAttribute(string name, ValueKind3 kind, bool flag) : this(name, new EvalResult(kind), flag)
    {
    }

    internal NamedAttribute(string name, ValueKind3 kind) : this(name, kind, false)
    {
    }

    internal override string GetName()
    {
        return mName;
    }
}
