/// <summary>
/// Represents a pair of two values.
/// </summary>
internal sealed class Pair9<T0, T1>
{
    /// <summary>
    /// Both fields are readonly, so a pair never changes after construction, and its hash stays
    /// stable as long as the contained objects do not change.
    /// </summary>
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly T0 first;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly T1 second;
    [System.Diagnostics.DebuggerHidden]
        public Pair9(T0 first, T1 second) { this.first = first; this.second = second; }
    /// <summary>
    /// Gets the first object.
    /// </summary>
    public T0 First() {T0 value = this.first;return value;}
    /// <summary>
    /// Gets the second object.
    /// </summary>
    public T1 Second() {T1 value = this.second;return value;}
    [System.Diagnostics.DebuggerHidden]
    public override bool Equals(object obj)
    {
        // The as-cast yields null for any other type, which makes Equals false; the same reference
        // returns true at once.
        Pair9<T0, T1> other = obj as Pair9<T0, T1>;
        if (this == other) 
            return true;
        // Uses the default comparers, so two null components count as equal.
        return other != null && System.Collections.Generic.EqualityComparer<T0>.Default.Equals(this.first, other.first) && System.Collections.Generic.EqualityComparer<T1>.Default.Equals(this.second, other.second);
    }
    [System.Diagnostics.DebuggerHidden]
    public override int GetHashCode()
    {
        int hash = 0;
        int result = 0;
        int current = 0;

        // Combines the hashes as (seed + first) × multiplier + second; overflow wraps in the
        // default unchecked context.
        hash = 409813777;
        hash = (hash + System.Collections.Generic.EqualityComparer<T0>.Default.GetHashCode(this.first)) * -1521134295;
        current = hash;
        result = current + System.Collections.Generic.EqualityComparer<T1>.Default.GetHashCode(this.second);
        return result;
    }

    [System.Diagnostics.DebuggerHidden]
    public override string ToString()
    {
        System.IFormatProvider provider = null;
        // The doubled braces print literal braces, and null components format as empty text.
        string format = "{{ <>h__TransparentIdentifier16 = {0}, newString = {1} }}";
        object[] args = new object[2];
        args[0] = (this.first == null ? null : this.first.ToString());
        args[1] = (this.second == null ? null : this.second.ToString());
        return string.Format(provider, format, args);
    }
}
