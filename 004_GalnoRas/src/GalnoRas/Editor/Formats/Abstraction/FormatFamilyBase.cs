/*
 * Defines an immutable id-and-name value type for format families, with value equality,
 * conversions to and from int and string, and reflection-based enumeration. Derived classes expose
 * their instances as public static readonly fields. GetAll collects those fields by reflection,
 * and Parse returns the first one that matches a predicate or throws. Equality requires the same
 * runtime type, the same Id and a Name match that ignores case under the invariant culture.
 * GetHashCode uses the same comparer, so equal instances hash alike.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace GalnoRas.Editor.Formats.Abstraction
{
    [ComVisible(false)]
    [DebuggerDisplay("{Name}")]
    public abstract partial class FormatFamilyBase : IEquatable<FormatFamilyBase>
    {
        /// <summary>
        /// Both backing fields are hidden in the debugger, since DebuggerDisplay already shows
        /// Name.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly int id;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private readonly string name;

        /// <summary>
        /// Id and name are set only here and never change afterwards, which keeps the hash code
        /// stable while an instance is a dictionary key or set member.
        /// </summary>
        protected FormatFamilyBase(int id, string name)
        {
            this.id = id;
            this.name = name;
        }

        public int Id
        {
            get { return id; }
        }

        public string Name
        {
            get { return name; }
        }

        /// <summary>
        /// Delegates to the object overload, so both paths apply the same type, Id and Name rules.
        /// </summary>
        public bool Equals(FormatFamilyBase other)
        {
            return Equals((object)other);
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Reads every public static field declared on T itself, not on its bases, and casts each
        /// value to T. Any public static field of another type would make Cast throw
        /// InvalidCastException during enumeration. GetFields runs now, but GetValue runs lazily
        /// each time the result is enumerated, and reflection does not promise field order.
        /// </summary>
        public static IEnumerable<T> GetAll<T>() where T : FormatFamilyBase
        {
            FieldInfo[] fields = typeof(T).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.DeclaredOnly);
            return fields.Select(f => f.GetValue(null)).Cast<T>();
        }

        /// <summary>
        /// Instances of two different derived classes never compare equal, even when their Id and
        /// Name match.
        /// </summary>
        public override bool Equals(object obj)
        {
            FormatFamilyBase value = obj as FormatFamilyBase;
            if ((object)value == null)
            {
                return false;
            }
            return GetType() == obj.GetType() && Id == value.Id && string.Equals(Name, value.Name, StringComparison.InvariantCultureIgnoreCase);
        }

        /// <summary>
        /// Example: Id 1 gives (391 + 1) * 23 = 9016, and the ignore-case hash of Name is added to
        /// that. Overflow wraps in the default unchecked context. "eBook" and "EBOOK" hash alike,
        /// matching Equals.
        /// </summary>
        public override int GetHashCode()
        {
            int hashCode = 391;

            hashCode = (hashCode + Id.GetHashCode()) * 23;
            hashCode += Name == null ? 0 : StringComparer.InvariantCultureIgnoreCase.GetHashCode(Name);

            return hashCode;
        }

        /// <summary>
        /// Two nulls are equal, and a null and a non-null are not. Otherwise the comparison falls
        /// through to Equals.
        /// </summary>
        public static bool operator ==(FormatFamilyBase first, FormatFamilyBase second)
        {
            return ((object)first == null) ? (object)second == null : first.Equals(second);
        }

        public static bool operator !=(FormatFamilyBase first, FormatFamilyBase second)
        {
            return !(first == second);
        }

        /// <summary>
        /// Matches a bare name ignoring case only. FormatFamilies.FixedLayout == "fixed layout" is
        /// true, but == "FixedLayout" is false because the space counts. A null family always gives
        /// false.
        /// </summary>
        public static bool operator ==(FormatFamilyBase first, string name)
        {
            return (object)first != null && first.Name.Equals(name, StringComparison.InvariantCultureIgnoreCase);
        }

        public static bool operator !=(FormatFamilyBase first, string name)
        {
            return !(first == name);
        }

        /// <summary>
        /// Reads family.Id directly, so the argument must not be null.
        /// </summary>
        public static implicit operator int(FormatFamilyBase family)
        {
            return family.Id;
        }

        public static implicit operator string(FormatFamilyBase family)
        {
            return family.Name;
        }

        /// <summary>
        /// Lookup always goes through FromName with FormatFamilies as the type argument, whatever
        /// derived type the caller is working with.
        /// </summary>
        public static explicit operator FormatFamilyBase(string family)
        {
            return FromName<FormatFamilies>(family);
        }

        /// <summary>
        /// Like the string cast, this resolves against FormatFamilies through FromValue.
        /// </summary>
        public static explicit operator FormatFamilyBase(int id)
        {
            return FromValue<FormatFamilies>(id);
        }

        /// <summary>
        /// Takes the first value of T, in reflection order, that satisfies predicate. When none
        /// does, it throws InvalidOperationException naming the rejected value, the description and
        /// T.
        /// </summary>
        private static T Parse<T, K>(K value, string description, Func<T, bool> predicate) where T : FormatFamilyBase
        {
            T result = GetAll<T>().FirstOrDefault(predicate);
            if ((object)result == null)
            {
                throw new InvalidOperationException(string.Format("'{0}' is not a valid {1} in {2}", value, description, typeof(T)));
            }
            return result;
        }
    }
}
