/*
 * Defines a key of kind KeyKind.Screening that pairs a scope with an array of SamplePoint
 * arguments and an optional revision tag. Equality against KeyBase or object narrows to
 * CompositeKey8 and hands off to the IEquatable<CompositeKey8> overload. The hash mixes the base
 * key with scope and arguments.
 */
using ZenbeMex;

internal sealed partial class CompositeKey8 : KeyBase, System.IEquatable<CompositeKey8>
{
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly KeyTarget scope;

    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly SamplePoint[] arguments;

    /// <summary>
    /// The revision defaults to ChunkTag.None.
    /// </summary>
    public CompositeKey8(KeyTarget scope, SamplePoint[] arguments)
        : this(scope, arguments, ChunkTag.None)
    {
    }

    public CompositeKey8(KeyTarget scope, SamplePoint[] arguments, ChunkTag revision)
        : base(KeyKind.Screening, revision)
    {
        this.scope = scope;
        // A null arguments array throws ArgumentNullException, while scope is stored without a
        // null check. The array is kept as passed, and GetArguments returns that same reference.
        this.arguments = arguments ?? throw new System.ArgumentNullException(StringTable2.Lookup(-2077860119));
    }

    public KeyTarget GetScope()
    {
        return scope;
    }

    public SamplePoint[] GetArguments()
    {
        return arguments;
    }

    public override bool Equals(KeyBase other)
    {
        CompositeKey8 key = other as CompositeKey8;
        // Any other KeyBase type, or null, yields false without reaching the typed comparison.
        return key != null && Equals(key);
    }

    public override bool Equals(object obj)
    {
        CompositeKey8 key = obj as CompositeKey8;
        return key != null && Equals(key);
    }

    public override int GetHashCode()
    {
        // Mixes GetKey() from the base class with scope and the arguments array through
        // HashCombiner3.
        return HashCombiner3.Combine(GetKey(), GetScope(), GetArguments());
    }
}
