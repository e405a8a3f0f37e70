/*
 * Wraps one string as an identifier whose equality and hash code follow that string, so keys built
 * from equal texts act as one key in hashed collections.
 */
using System;

namespace GalnoRas.Total
{
    /// <summary>
    /// Unique string identifier of a rule using value, for example - unique selector, unique at-rule type
    /// </summary>
    internal sealed class SelectorKey : IdentifierBase, IEquatable<SelectorKey>
    {
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private readonly string value;

        public SelectorKey(string value)
        {
            this.value = value;
        }

        public override string GetValue()
        {
            return this.value;
        }

        public bool Equals(SelectorKey other)
        {
            if (other == null)
            {
                return false;
            }

            if (this == other)
            {
                return true;
            }

            // Static string.Equals compares ordinally and treats two null values as equal, so "a"
            // and "A" differ.
            return string.Equals(this.value, other.value);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (this == obj)
            {
                return true;
            }

            // Only another SelectorKey can be equal, even when a different type wraps the same
            // string.
            return obj is SelectorKey && this.Equals((SelectorKey)obj);
        }

        public override int GetHashCode()
        {
            // Null maps to 0, giving null-valued keys, which Equals treats as equal, the same
            // hash.
            if (this.value == null)
            {
                return 0;
            }

            return this.value.GetHashCode();
        }
    }
}
