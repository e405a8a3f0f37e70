using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;

namespace GalnoRas.Conversion.Contracts
{
    /// <seealso cref="System.IComparable" />
    /// <seealso cref="System.IEquatable{GalnoRas.Conversion.Contracts.Enumeration}" />
    [Serializable]
    [DebuggerNonUserCode]
    public abstract class Enumeration : IComparable, IEquatable<Enumeration>
    {
        private readonly string _name;
        private readonly string _key;
        
        /// <summary>
        /// Initializes a new instance of the <see cref="Enumeration"/> class.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="name">The name.</param>
        protected Enumeration(string key, string name)
        {
            // Key alone is the identity. Equals, GetHashCode, CompareTo and ToString all use it
            // and ignore Name, so two instances with the same key and different names are equal.
            // Key must not be null for any of them.
            _key = key;
            _name = name;
        }

        /// <summary>
        /// Gets the name.
        /// </summary>
        /// <value>
        /// The name.
        /// </value>
        protected string Name => _name;
        
        /// <summary>
        /// Gets the key.
        /// </summary>
        /// <value>
        /// The key.
        /// </value>
        protected string Key => _key;

        /// <returns>
        /// A string that represents the current object.
        /// </returns>
        public override string ToString() => Key;

        /// <summary>
        /// Gets all.
        /// </summary>
        public static IEnumerable<T> GetAll<T>() where T : Enumeration
        {
#pragma warning disable S3011 // Disable accessibility fields by reflection

            // Only public static fields declared directly on T are found. Fields inherited from a
            // base class, properties and non-public fields are skipped. GetFields does not promise
            // any order, so callers should not rely on the sequence.
            var fields = typeof(T).GetFields(
                                    BindingFlags.DeclaredOnly | BindingFlags.Static | BindingFlags.Public);

            foreach (var field in fields)
            {
                // A pattern test fails for null, so a null field or a field of another type is not
                // yielded.
                if (field.GetValue(null) is T instance)
                {
                    // Iteration is deferred, so the reflection runs again each time the result is
                    // enumerated.
                    yield return instance;
                }
            }
#pragma warning restore S3011 // Re-enable accessibility fields by reflection
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="obj">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public override bool Equals(object obj)
        {
            Enumeration other;
            if ((other = obj as Enumeration) != null)
            {
                return Equals(other);
            }

            return false;
        }

        /// <summary>
        /// Determines whether the specified <see cref="object" />, is equal to this instance.
        /// </summary>
        /// <param name="other">The <see cref="object" /> to compare with this instance.</param>
        /// <returns>
        ///   <c>true</c> if the specified <see cref="object" /> is equal to this instance; otherwise, <c>false</c>.
        /// </returns>
        public virtual bool Equals(Enumeration other)
        {
            if (other != null)
            {
#pragma warning restore S3932 // Enum-type parameters should be mandatory
                // String.Equals here is ordinal and case-sensitive, so "pdf" and "PDF" are
                // different keys.
                return Key.Equals(other.Key);
            }

            return false;
        }

        /// <summary>
        /// Returns a hash code for this instance.
        /// </summary>
        /// <returns>
        /// A hash code for this instance, suitable for use in hashing algorithms and data structures like a hash table. 
        /// </returns>
        public override int GetHashCode() => Key.GetHashCode();

        /// <summary>
        /// Returns the first item in GetAll order that matches the predicate. When none matches it
        /// throws InvalidOperationException, and commandName is used only in that message.
        /// </summary>
        private static T ResolveEnumeration<T>(string commandName, string commandDescription, Func<T, bool> predicate)
            where T : Enumeration, new()
        {
            var item = default(T);

            foreach (T possibleItem in GetAll<T>())
            {
                if (!predicate(possibleItem)) continue;

                item = possibleItem;
                break;
            }

            if (item != null)
            {
                return item;
            }

            throw new InvalidOperationException(
                $"'{commandName}' is not a valid {commandDescription} in {typeof(T).Name}");
        }

        /// <summary>
        /// Compares to.
        /// </summary>
        /// <param name="obj">The object.</param>
        public int CompareTo(object obj)
        {
#pragma warning disable S3932 // Enum-type parameters should be mandatory
            // obj must be an Enumeration. Another type throws InvalidCastException, and null fails
            // on compared.Key.
            var compared = (Enumeration) obj;
#pragma warning restore S3932 // Enum-type parameters should be mandatory
            // String.CompareTo is culture-sensitive, so the sort order is not guaranteed to agree
            // with the ordinal comparison in Equals.
            return Key.CompareTo(compared.Key);
        }

        public static bool operator ==(Enumeration left, Enumeration right)
        {
            // The same reference, including both null, is equal. One null side is unequal, so
            // Equals never receives null from here.
            if (ReferenceEquals(left, right))
                return true;
            if (ReferenceEquals(left, null) || ReferenceEquals(right, null))
                return false;
            return left.Equals(right);
        }

        public static bool operator !=(Enumeration left, Enumeration right) => !(left == right);
    }
}
