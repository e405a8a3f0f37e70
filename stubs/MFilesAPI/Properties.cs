// Stand-in for the M-Files vault API's property values, typed values and lookups.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace MFilesAPI
{
    public enum MFDataType
    {
        MFDatatypeUninitialized,
        MFDatatypeText,
        MFDatatypeInteger,
        MFDatatypeFloating,
        MFDatatypeDate,
        MFDatatypeTime,
        MFDatatypeTimestamp,
        MFDatatypeBoolean,
        MFDatatypeLookup,
        MFDatatypeMultiSelectLookup,
        MFDatatypeMultiLineText
    }

    /// <summary>
    /// A value with its data type: a string for text, int, double, bool, DateTime for dates, times and timestamps,
    /// Lookup for a lookup and Lookups for a multi-select lookup.
    /// </summary>
    public class TypedValue
    {
        public MFDataType DataType { get; private set; }
        public object Value { get; set; }

        public void SetValue(MFDataType dataType, object value)
        {
            DataType = dataType;
            Value = value;
        }

        public Timestamp GetValueAsTimestamp()
        {
            if (DataType != MFDataType.MFDatatypeTimestamp)
                throw Vault.Error(string.Format("A value of type {0} is not a timestamp.", DataType));
            return new Timestamp((DateTime)Value);
        }

        public Lookup GetValueAsLookup()
        {
            if (DataType != MFDataType.MFDatatypeLookup)
                throw Vault.Error(string.Format("A value of type {0} is not a lookup.", DataType));
            return (Lookup)Value;
        }

        /// <summary>
        /// The lookups of a multi-select lookup, or the one of a lookup.
        /// </summary>
        public Lookups GetValueAsLookups()
        {
            if (DataType == MFDataType.MFDatatypeLookup)
            {
                Lookups one = new Lookups();
                one.Add(-1, (Lookup)Value);
                return one;
            }
            if (DataType != MFDataType.MFDatatypeMultiSelectLookup)
                throw Vault.Error(string.Format("A value of type {0} is not a lookup.", DataType));
            return (Lookups)Value;
        }

        /// <summary>
        /// The value as text in the current culture: lookups by their display values, joined with "; ".
        /// </summary>
        public string GetValueAsLocalizedText()
        {
            if (Value == null)
                return "";
            switch (DataType)
            {
                case MFDataType.MFDatatypeDate:
                    return ((DateTime)Value).ToShortDateString();
                case MFDataType.MFDatatypeTime:
                    return ((DateTime)Value).ToLongTimeString();
                case MFDataType.MFDatatypeBoolean:
                    return (bool)Value ? "Yes" : "No";
                case MFDataType.MFDatatypeLookup:
                    return ((Lookup)Value).DisplayValue;
                case MFDataType.MFDatatypeMultiSelectLookup:
                    List<string> names = new List<string>();
                    foreach (Lookup lookup in (Lookups)Value)
                        names.Add(lookup.DisplayValue);
                    return string.Join("; ", names);
                default:
                    return Convert.ToString(Value, CultureInfo.CurrentCulture);
            }
        }
    }

    public class Timestamp
    {
        private readonly DateTime _value;

        internal Timestamp(DateTime value)
        {
            _value = value;
        }

        public DateTime GetValue()
        {
            return _value;
        }
    }

    /// <summary>
    /// A reference to an object; Version -1 means its latest version.
    /// </summary>
    public class Lookup
    {
        public Lookup()
        {
            Version = -1;
        }

        public int Item { get; set; }
        public int Version { get; set; }
        public string DisplayValue { get; set; }
    }

    /// <summary>
    /// Lookups, indexed from 1.
    /// </summary>
    public class Lookups : IEnumerable<Lookup>
    {
        private readonly List<Lookup> _items = new List<Lookup>();

        public int Count
        {
            get { return _items.Count; }
        }

        public Lookup this[int index]
        {
            get { return _items[index - 1]; }
        }

        /// <summary>
        /// Inserts before the 1-based index; -1 appends.
        /// </summary>
        public void Add(int index, Lookup lookup)
        {
            if (index == -1)
                _items.Add(lookup);
            else
                _items.Insert(index - 1, lookup);
        }

        public IEnumerator<Lookup> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    public class PropertyValue
    {
        private TypedValue _value = new TypedValue();

        public int PropertyDef { get; set; }

        public TypedValue Value
        {
            get { return _value; }
            set { _value = value; }
        }
    }

    /// <summary>
    /// Property values, indexed from 1.
    /// </summary>
    public class PropertyValues : IEnumerable<PropertyValue>
    {
        private readonly List<PropertyValue> _items = new List<PropertyValue>();

        public int Count
        {
            get { return _items.Count; }
        }

        public PropertyValue this[int index]
        {
            get { return _items[index - 1]; }
        }

        /// <summary>
        /// Inserts before the 1-based index; -1 appends.
        /// </summary>
        public void Add(int index, PropertyValue value)
        {
            if (index == -1)
                _items.Add(value);
            else
                _items.Insert(index - 1, value);
        }

        /// <summary>
        /// The 1-based index of the value of a property definition, or -1.
        /// </summary>
        public int IndexOf(int propertyDef)
        {
            int i = _items.FindIndex(p => p.PropertyDef == propertyDef);
            return i < 0 ? -1 : i + 1;
        }

        internal PropertyValues Clone()
        {
            PropertyValues copy = new PropertyValues();
            foreach (PropertyValue p in _items)
                copy.Add(-1, p);
            return copy;
        }

        public IEnumerator<PropertyValue> GetEnumerator()
        {
            return _items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
