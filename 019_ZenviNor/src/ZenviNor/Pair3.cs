using System;
using System.Collections.Generic;
using System.Diagnostics;

namespace ZenviNor
{
    /// <summary>
    /// An immutable pair of values.
    /// </summary>
    /// <typeparam name="T0">The type of the first value.</typeparam>
    /// <typeparam name="T1">The type of the second value.</typeparam>
    internal sealed class Pair3<T0, T1>
    {
        /// <summary>
        /// The first value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly T0 first;

        /// <summary>
        /// The second value.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly T1 second;

        /// <summary>
        /// Initializes a new instance of the <see cref="Pair3{T0, T1}"/> class.
        /// </summary>
        /// <param name="a">The first value.</param>
        /// <param name="b">B.</param>
        [DebuggerHidden]
        public Pair3(T0 a, T1 b)
        {
            first = a;
            second = b;
        }

        /// <summary>
        /// Gets the first value.
        /// </summary>
        /// <value>The first value.</value>
        public T0 GetFirst()
        {
            Pair3<T0, T1> this_ = this;
            return this_.first;
        }

        /// <summary>
        /// Gets the second value.
        /// </summary>
        /// <value>The second value.</value>
        public T1 GetSecond()
        {
            Pair3<T0, T1> this_ = this;
            return this_.second;
        }

        /// <summary>
        /// Determines whether the specified object is equal to this instance.
        /// </summary>
        [DebuggerHidden]
        public override bool Equals(object obj)
        {
            // The as-cast yields null for other types and for pairs with different type arguments,
            // so those never compare equal.
            var other = obj as Pair3<T0, T1>;


            // This is reference comparison, not a call back into Equals, so it cannot recurse.
            if (this == other)
                return true;

            // Both values use their type's default comparer, which handles null values without
            // throwing.
            return other != null
                && EqualityComparer<T0>.Default.Equals(first, other.first)
                && EqualityComparer<T1>.Default.Equals(second, other.second);
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        [DebuggerHidden]
        public override int GetHashCode()
        {
            // Arithmetic runs unchecked by default, so overflow wraps instead of throwing; equal
            // pairs always give equal hashes because the same comparers are used as in Equals.
            return (-928483988  + EqualityComparer<T0>.Default.GetHashCode(first)) * -1521134295  + EqualityComparer<T1>.Default.GetHashCode(second);
        }

        /// <summary>
        /// Returns a <see cref="System.String" /> that represents this instance.
        /// </summary>
        [DebuggerHidden]
        public override string ToString()
        {
            // Null values are passed as null objects, which string.Format renders as empty text.
            return string.Format( null, ResourceStrings2.GetString(-923334505), first == null ? (object)null : first.ToString(), second == null ? (object)null : second.ToString() );
        }
    }

}
