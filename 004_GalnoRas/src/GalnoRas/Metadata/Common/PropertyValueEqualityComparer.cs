using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Common
{
    /// <summary>
    /// Represents <see cref="PropertyValue"/> equality comparer.
    /// </summary>
    [ComVisible(false)]
    public class PropertyValueEqualityComparer : IEqualityComparer<PropertyValue>
    {
        /// <summary>
        /// Determines whether the specified <see cref="PropertyValue"/>s are equal.
        /// </summary>
        /// <param name="x">The first <see cref="PropertyValue"/> to compare.</param>
        /// <param name="y">The second <see cref="PropertyValue"/> to compare.</param>
        /// <returns><c>true</c> if the specified <see cref="PropertyValue"/>s are equal; otherwise, <c>false</c>.</returns>
        public bool Equals(PropertyValue x, PropertyValue y)
        {
            if (ReferenceEquals(x, y))
            {
                return true;
            }
            if (x == null || y == null)
            {
                return false;
            }
            // A subclass of PropertyValue never equals a base instance.
            if (x.GetType() != y.GetType())
            {
                return false;
            }

            if (x.Type != y.Type)
            {
                return false;
            }

            // This is a reference comparison. Boxed numbers sit in separate boxes, so equal ints
            // fail here and are matched in the switch.
            if (x.RawValue == y.RawValue)
            {
                return true;
            }

            if (x.RawValue == null || y.RawValue == null)
            {
                return false;
            }

            switch (x.Type)
            {
                case MetadataPropertyType.String:
                case MetadataPropertyType.Boolean:
                case MetadataPropertyType.DateTime:
                case MetadataPropertyType.TimeSpan:
                case MetadataPropertyType.Integer:
                case MetadataPropertyType.Long:
                case MetadataPropertyType.Double:
                case MetadataPropertyType.Metadata:
                case MetadataPropertyType.Guid:
                    {
                        // Compared with the boxed value's own Equals, so 5 and 5 match by value.
                        return x.RawValue.Equals(y.RawValue);
                    }
                case MetadataPropertyType.StringArray:
                case MetadataPropertyType.ByteArray:
                case MetadataPropertyType.DoubleArray:
                case MetadataPropertyType.IntegerArray:
                case MetadataPropertyType.LongArray:
                case MetadataPropertyType.MetadataArray:
                case MetadataPropertyType.PropertyValueArray:
                    {
                        // Every array Type holds a CLR array, so these casts hold under the
                        // constructor invariant.
                        var xArray = (System.Array)x.RawValue;
                        var yArray = (System.Array)y.RawValue;

                        if (xArray.Length != yArray.Length)
                        {
                            return false;
                        }

                        for (var i = 0; i < xArray.Length; i++)
                        {
                            // GetValue returns object, so this binds to the static object.Equals,
                            // which checks the references and then the element's own Equals.
                            if (!Equals(xArray.GetValue(i), yArray.GetValue(i)))
                            {
                                return false;
                            }
                        }

                        return true;
                    }
                default:
                    {
                        // Covers Empty. A pair that is not the same reference
                        // compares unequal.
                        return false;
                    }
            }
        }

        /// <summary>
        /// Returns a hash code for this <see cref="PropertyValue"/>.
        /// </summary>
        /// <param name="obj">The <see cref="PropertyValue"/> to provide hash code for.</param>
        /// <returns>A hash code for this <see cref="PropertyValue"/>, suitable for use in hashing algorithms and data structures like a hash table. </returns>
        public int GetHashCode(PropertyValue obj)
        {
            Guard.ThrowIfNull(obj, "obj");

            unchecked
            {
                // Type times 397, combined with the runtime type's hash, mirrors the Type and
                // GetType checks in Equals.
                var hashCode = ((int)obj.Type * 397);
                hashCode ^= obj.GetType().GetHashCode();
                if (obj.RawValue == null)
                {
                    return hashCode;
                }
                
                if (obj.RawValue.GetType().IsArray)
                {
                    // Arrays hash by length only, since Equals compares them element by element.
                    // Any two 3-element IntegerArrays get the same hash.
                    return hashCode ^ ((System.Array)obj.RawValue).Length;
                }

                // Scalars use the boxed value's hash, which matches the Equals path for them.
                return hashCode ^ obj.RawValue.GetHashCode();
            }
        }
    }
}
