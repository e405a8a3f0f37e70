    /// <summary>
    /// Immutable two-value holder with value equality. Two pairs are equal when both elements match
    /// under EqualityComparer&lt;T&gt;.Default, which also counts two null elements as equal.
    /// Equals returns false for null or for any object that is not a Pair&lt;T0, T1&gt;.
    /// GetHashCode mixes the two element hashes with a fixed seed and multiplier, so equal pairs
    /// hash alike. ToString passes null to the format string for a null element.
    /// </summary>
    internal sealed class Pair<T0, T1>
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly T0 first;

        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly T1 second;

        [System.Diagnostics.DebuggerHidden]
        public Pair(T0 first, T1 second)
        {
            this.first = first;
            this.second = second;
        }

        public T0 GetFirst()
        {
            return first;
        }

        public T1 GetSecond()
        {
            return second;
        }

        [System.Diagnostics.DebuggerHidden]
        public override bool Equals(object obj)
        {
            Pair<T0, T1> other = obj as Pair<T0, T1>;
            if ((object)this == (object)other)
            {
                return true;
            }

            return other != null
                && System.Collections.Generic.EqualityComparer<T0>.Default.Equals(first, other.first)
                && System.Collections.Generic.EqualityComparer<T1>.Default.Equals(second, other.second);
        }

        [System.Diagnostics.DebuggerHidden]
        public override int GetHashCode()
        {
            return (((550157652 + System.Collections.Generic.EqualityComparer<T0>.Default.GetHashCode(first)) * -1521134295) + System.Collections.Generic.EqualityComparer<T1>.Default.GetHashCode(second));
        }

        [System.Diagnostics.DebuggerHidden]
        public override string ToString()
        {
            return string.Format(null, ResourceStrings2.GetString(-923334492), new object[] { first != null ? first.ToString() : null, second != null ? second.ToString() : null });
        }
    }
