/// <summary>
/// Immutable generic pair with value equality. Equals returns true for the same reference, and
/// otherwise needs another Pair10 with the same type arguments whose two components match under
/// each type's default EqualityComparer; null and other types give false. GetHashCode adds the
/// first component's hash to a constant seed, multiplies the sum by -1521134295 and adds the second
/// component's hash, so equal pairs hash alike. ToString writes both components, with null for a
/// null component, into a fixed labelled template; the doubled braces in the format string come out
/// as single literal braces.
/// </summary>
internal sealed class Pair10<T0, T1> {
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly T0 first;
    [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
    private readonly T1 second;
    [System.Diagnostics.DebuggerHidden]
    public Pair10(T0 first, T1 second) {
        this.first = first;
        this.second = second;
    }
    public T0 GetFirst() {
        return first;
    }
    public T1 GetSecond() {
        return second;
    }
    [System.Diagnostics.DebuggerHidden]
    public override bool Equals(object obj) {
        Pair10<T0, T1> other = obj as Pair10<T0, T1>;
        if ((object)this == (object)other) {
            return true;
        }
        if (other != null && System.Collections.Generic.EqualityComparer<T0>.Default.Equals(first, other.first)) {
            return System.Collections.Generic.EqualityComparer<T1>.Default.Equals(second, other.second);
        }
        return false;
    }
    [System.Diagnostics.DebuggerHidden]
    public override int GetHashCode() {
        int hash = (-2120618972 + System.Collections.Generic.EqualityComparer<T0>.Default.GetHashCode(first)) * -1521134295;
        return hash + System.Collections.Generic.EqualityComparer<T1>.Default.GetHashCode(second);
    }
    [System.Diagnostics.DebuggerHidden]
    public override string ToString() {
        System.IFormatProvider provider = null;
        string format = "{{ <>h__TransparentIdentifier13 = {0}, spanContentLength = {1} }}";
        object[] args = new object[2];
        args[0] = first != null ? first.ToString() : null;
        args[1] = second != null ? second.ToString() : null;
        return string.Format(provider, format, args);
    }
}
