/*
 * Gives derived types value equality: two instances are equal when they have the same runtime type
 * and their GetEqualityComponents sequences match element by element. The object override and both
 * operators route to the typed Equals, so subclasses only supply the components.
 */
using System.Runtime.InteropServices;
using System;
using System.Linq;
using System.Collections.Generic;

namespace GalnoRas.Conversion.Contracts
{
    [Serializable]
    [ComVisible(false)]
    public abstract class ValueObject : IEquatable<ValueObject>
    {
        protected abstract IEnumerable<object> GetEqualityComponents();

        public override bool Equals(object obj)
        {
            var other = obj as ValueObject;
            if (other != null)
                return Equals(other);

            return false;
        }

        public virtual bool Equals(ValueObject other)
        {
            if (other == null)
                return false;

            // An exact runtime type check, so two different subclasses with identical components
            // still compare unequal.
            if (GetType() != other.GetType())
                return false;

            // Compares in order with each element's default equality, so components must be
            // yielded in the same order every time.
            return GetEqualityComponents().SequenceEqual(other.GetEqualityComponents());
        }

        public static bool operator ==(ValueObject a, ValueObject b)
        {
            // Null cases are settled here so that Equals is never called on a null left operand.
            if (a is null && b is null)
                return true;

            if (a is null || b is null)
                return false;

            return a.Equals(b);
        }

        public static bool operator !=(ValueObject a, ValueObject b)
        {
            return !(a == b);
        }
    }
}
