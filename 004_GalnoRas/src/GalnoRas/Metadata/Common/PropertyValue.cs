using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Common
{
    /// <summary>
    /// Represents metadata property value of specified data type (see <see cref="PropertyValue.Type"/>).
    /// </summary>
    [ComVisible(false)]
    public class PropertyValue
    {
        #region Properties

        /// <summary>
        /// Gets the type of property value.
        /// </summary>
        /// <value>
        /// Property value type.
        /// </value>
        public MetadataPropertyType Type { get; private set; }

        /// <summary>
        /// Gets the property value.
        /// </summary>
        /// <value>
        /// The property value.
        /// </value>
        public object RawValue { get; private set; }

        #endregion

        #region ctors

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyValue"/> class of <see cref="MetadataPropertyType.Integer"/> value type.
        /// </summary>
        /// <param name="value">The property value.</param>
        public PropertyValue(Int32 value)
        {
            // Each constructor fixes Type to match the CLR type stored in RawValue. The equality
            // comparer and ToArray switch on Type and cast RawValue accordingly.
            RawValue = value;
            Type = MetadataPropertyType.Integer;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyValue"/> class of <see cref="MetadataPropertyType.Long"/> value type.
        /// </summary>
        /// <param name="value">The property value.</param>
        public PropertyValue(Int64 value)
        {
            RawValue = value;
            Type = MetadataPropertyType.Long;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyValue"/> class of <see cref="MetadataPropertyType.Boolean"/> value type.
        /// </summary>
        /// <param name="value">The property value.</param>
        public PropertyValue(Boolean value)
        {
            RawValue = value;
            Type = MetadataPropertyType.Boolean;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyValue"/> class of <see cref="MetadataPropertyType.Double"/> value type.
        /// </summary>
        /// <param name="value">The property value.</param>
        public PropertyValue(Double value)
        {
            RawValue = value;
            Type = MetadataPropertyType.Double;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyValue"/> class of <see cref="MetadataPropertyType.String"/> value type.
        /// </summary>
        /// <param name="value">The property value.</param>
        public PropertyValue(String value)
        {
            // A null string still yields Type String, with a null RawValue that IsNull reports.
            RawValue = value;
            Type = MetadataPropertyType.String;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyValue"/> class of <see cref="MetadataPropertyType.DateTime"/> value type.
        /// </summary>
        /// <param name="value">The property value.</param>
        public PropertyValue(DateTime value)
        {
            RawValue = value;
            Type = MetadataPropertyType.DateTime;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyValue"/> class of <see cref="MetadataPropertyType.TimeSpan"/> value type.
        /// </summary>
        /// <param name="value">The property value.</param>
        public PropertyValue(TimeSpan value)
        {
            RawValue = value;
            Type = MetadataPropertyType.TimeSpan;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyValue"/> class of <see cref="MetadataPropertyType.StringArray"/> value type.
        /// </summary>
        /// <param name="values">The property values.</param>
        public PropertyValue(String[] values)
        {
            // Array constructors keep the caller's array reference and do not copy it. Later
            // changes to that array show through this value.
            RawValue = values;
            Type = MetadataPropertyType.StringArray;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyValue"/> class of <see cref="MetadataPropertyType.ByteArray"/> value type.
        /// </summary>
        /// <param name="values">The property values.</param>
        public PropertyValue(Byte[] values)
        {
            RawValue = values;
            Type = MetadataPropertyType.ByteArray;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyValue"/> class of <see cref="MetadataPropertyType.DoubleArray"/> value type.
        /// </summary>
        /// <param name="values">The property values.</param>
        public PropertyValue(Double[] values)
        {
            RawValue = values;
            Type = MetadataPropertyType.DoubleArray;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyValue"/> class of <see cref="MetadataPropertyType.IntegerArray"/> value type.
        /// </summary>
        /// <param name="values">The property values.</param>
        public PropertyValue(Int32[] values)
        {
            RawValue = values;
            Type = MetadataPropertyType.IntegerArray;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyValue"/> class of <see cref="MetadataPropertyType.LongArray"/> value type.
        /// </summary>
        /// <param name="values">The property values.</param>
        public PropertyValue(Int64[] values)
        {
            RawValue = values;
            Type = MetadataPropertyType.LongArray;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyValue"/> class of <see cref="MetadataPropertyType.LongArray"/> value type.
        /// </summary>
        /// <param name="values">The property values.</param>
        public PropertyValue(UInt16[] values)
        {
            RawValue = values == null ? null : values.Select(v => (Int64)v).ToArray();
            Type = MetadataPropertyType.LongArray;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyValue"/> class of <see cref="MetadataPropertyType.Metadata"/> value type.
        /// </summary>
        /// <param name="value">The metadata package.</param>
        internal PropertyValue(MetadataPackage value)
        {
            RawValue = value;
            Type = MetadataPropertyType.Metadata;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyValue"/> class of <see cref="MetadataPropertyType.MetadataArray"/> value type.
        /// </summary>
        /// <param name="values">The metadata packages.</param>
        internal PropertyValue(MetadataPackage[] values)
        {
            RawValue = values;
            Type = MetadataPropertyType.MetadataArray;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyValue"/> class of <see cref="MetadataPropertyType.PropertyValueArray"/> value type.
        /// </summary>
        /// <param name="values">The property values.</param>
        internal PropertyValue(PropertyValue[] values)
        {
            RawValue = values;
            Type = MetadataPropertyType.PropertyValueArray;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyValue"/> class with raw value from another property value.
        /// </summary>
        /// <param name="value">A source value.</param>
        internal PropertyValue(PropertyValue value)
        {
            // Shares the source's RawValue reference, so arrays are not copied. A null source
            // throws.
            RawValue = value.RawValue;
            Type = value.Type;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyValue"/> class of <see cref="MetadataPropertyType.Guid"/> value type.
        /// </summary>
        /// <param name="value">The property value.</param>
        internal PropertyValue(Guid value)
        {
            RawValue = value;
            Type = MetadataPropertyType.Guid;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PropertyValue" /> class of <see cref="MetadataPropertyType.Empty" /> value type.
        /// </summary>
        private PropertyValue()
        {
            // RawValue stays null. Only CreateEmpty reaches this constructor.
            Type = MetadataPropertyType.Empty;
        }
        #endregion

        /// <summary>
        /// Determines whether the raw value is null.
        /// </summary>
        /// <returns><c>true</c> if the raw value is null; otherwise <c>false</c>.</returns>
        internal bool IsNull()
        {
            return null == RawValue;
        }

        /// <summary>
        /// Represents null <see cref="MetadataPropertyType.Empty"/> property value.
        /// </summary>
        /// <returns>Empty property value.</returns>
        internal static PropertyValue CreateEmpty()
        {
            return new PropertyValue();
        }

        /// <summary>
        /// Casts raw value to specified type.
        /// </summary>
        /// <typeparam name="T">The type of value.</typeparam>
        /// <returns>A raw value.</returns>
        public T ToClass<T>() where T : class
        {
            // A type mismatch yields null instead of throwing. The class constraint rules out
            // value types such as int.
            return this.RawValue as T;
        }

        /// <summary>
        /// Returns the value as the given value type, or the default value when it holds another type or nothing.
        /// </summary>
        public T ToStruct<T>(T defaultValue) where T : struct
        {
            return this.RawValue is T ? (T)this.RawValue : defaultValue;
        }

        /// <summary>
        /// Returns the value as the given value type, or null when it holds another type or nothing.
        /// </summary>
        public T? ToStruct<T>() where T : struct
        {
            return this.RawValue is T ? (T)this.RawValue : (T?)null;
        }

        /// <summary>
        /// Returns a <see cref="String"/> that represents the current <see cref="PropertyValue"/>.
        /// </summary>
        /// <returns>A <see cref="String"/> string that represents the current <see cref="PropertyValue"/>.</returns>
        public override string ToString()
        {
            // Invariant culture keeps numbers and dates independent of the thread culture. A null
            // RawValue gives an empty string, and arrays print their type name, for example
            // "System.String[]".
            return string.Format(CultureInfo.InvariantCulture, "{0}", this.RawValue);
        }

        /// <summary>
        /// Gives the opportunity for concrete typed <see cref="PropertyValue"/> value to invoke correct overload method of <see cref="ValueAcceptor"/>.
        /// </summary>
        /// <param name="valueAcceptor">The <see cref="ValueAcceptor"/> instance.</param>
        public void AcceptValue(ValueAcceptor valueAcceptor)
        {
            Guard.ThrowIfNull(valueAcceptor, "valueAcceptor");

            // Double dispatch: the acceptor sees this value and picks its own handling by Type.
            valueAcceptor.AcceptValue(this);
        }

        /// <summary>
        /// Creates <see cref="PropertyValue"/> from raw value.
        /// </summary>
        /// <param name="value">A raw value.</param>
        /// <returns>The <see cref="PropertyValue"/> wrapping the raw value.</returns>
        internal static PropertyValue FromObject(object value)
        {
            // Null input gives null, not an Empty value.
            if (value == null)
            {
                return null;
            }

            var asPropertyValue = value as PropertyValue;
            if (asPropertyValue != null)
            {
                // Returned as the same instance, not wrapped or copied.
                return asPropertyValue;
            }

            // NonPublic is included so the internal constructors, such as those for Guid and
            // MetadataPackage, are reachable.
            const BindingFlags ctorFlags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
            // Only an exact single-parameter match is found, with no conversion. A short, a float
            // or a List<string> finds no constructor, and the method returns null.
            var ctor = typeof(PropertyValue).GetConstructor(ctorFlags, null, new[] { value.GetType() }, null);

            if (ctor != null)
            {
                return (PropertyValue)ctor.Invoke(new[] { value });
            }

            return null;
        }

        internal MetadataPackage[] ToMetadataPackages()
        {
            if (this.Type == MetadataPropertyType.Metadata)
            {
                // A null RawValue here yields a one-element array holding null.
                return new[] { this.ToClass<MetadataPackage>() };
            }

            if (this.Type == MetadataPropertyType.MetadataArray)
            {
                return this.ToClass<MetadataPackage[]>();
            }

            // Non-package types give an empty array rather than null.
            return new MetadataPackage[0];
        }

        internal T[] ToArray<T>()
        {
            // Only PropertyValueArray is unpacked. Every other Type returns null.
            if (this.Type == MetadataPropertyType.PropertyValueArray)
            {
                var value = (PropertyValue[])this.RawValue;
                if (value != null)
                {
                    var result = new T[value.Length];
                    for (var i = 0; i < value.Length; i++)
                    {
                        var valNull = value[i];
                        if (valNull == null)
                        {
                            // One null element discards the whole result. No partial array is
                            // returned.
                            return null;
                        }

                        var val = valNull.RawValue;
                        // An element must already be a T. Null is allowed only when T admits null,
                        // so T = string accepts a null element and T = int returns null.
                        if ((val != null && !(val is T)) ||
                            (val == null && default(T) != null))
                        {
                            return null;
                        }

                        // Unboxes for value types, which is safe after the check above.
                        result[i] = (T)val;
                    }

                    return result;
                }
            }

            return null;
        }


        private static Double[] GetDoubleFromSingle(Single[] source)
        {
            if (source == null)
            {
                return null;
            }

            // Each float widens to double exactly. A null source gives null.
            var result = new Double[source.Length];
            for (var i = 0; i < source.Length; i++)
            {
                result[i] = source[i];
            }
            
            return result;
        }
    }
}
