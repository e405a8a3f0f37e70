/*
 * Represents one IPTC data set as a metadata property whose key is its record and data set numbers
 * in the form "record:dataset". Parse rebuilds a data set from such a key and a typed value. Array
 * values are turned into one PropertyValue per item through FromArray. GetPropertyValues flattens
 * either the single or the array shape back into a sequence, so a record can merge repeated data
 * sets.
 */
namespace GalnoRas.Metadata.Standards.Iptc
{
	using GalnoRas.Metadata.Common;
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Globalization;
	using System.Runtime.InteropServices;

	[ComVisible(false)]
	public sealed class IptcDataSet : MetadataProperty
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private byte recordNumber;
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private byte dataSetNumber;
		/// <summary>
		/// The single-value form rejects, through Guard, a value whose RawValue is null.
		/// </summary>
		internal IptcDataSet(byte recordNumber, byte dataSetNumber, PropertyValue value) : 
				base(FormatKey(recordNumber, dataSetNumber), value)
		{
			Guard.ThrowIfNull(value.RawValue, "value");
			RecordNumber = recordNumber;
			DataSetNumber = dataSetNumber;
		}
		internal IptcDataSet(byte recordNumber, byte dataSetNumber, PropertyValue[] values) : 
				base(FormatKey(recordNumber, dataSetNumber), new PropertyValue(values))
		{
			RecordNumber = recordNumber;
			DataSetNumber = dataSetNumber;
		}
		public byte RecordNumber
		{
			get
			{
				return recordNumber;
			}
			private set
			{
				recordNumber = value;
			}
		}
		public byte DataSetNumber
		{
			get
			{
				return dataSetNumber;
			}
			private set
			{
				dataSetNumber = value;
			}
		}
		public string AlternativeName
		{
			get
			{
				// Only the envelope and application records have enum names. Any other record
				// falls back to the decimal data set number. A number that the enum does not
				// define also comes back as digits, because that is how Enum.ToString treats
				// undefined values.
				switch (RecordNumber)
				{
				case (byte)IptcRecordType.EnvelopeRecord:
					return ((IptcEnvelopeRecordDataSet)DataSetNumber).ToString();
				case (byte)IptcRecordType.ApplicationRecord:
					return ((IptcApplicationRecordDataSet)DataSetNumber).ToString();
				default:
					return DataSetNumber.ToString();
				}
			}
		}
		internal static string FormatKey(byte recordNumber, byte dataSetNumber)
		{
			// Invariant culture keeps the digits independent of locale. Record 2 with data set 5
			// gives "2:5", which is the same shape that Parse splits and that records use as their
			// lookup key.
			return string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", recordNumber, ':', dataSetNumber);
		}
		internal static IptcDataSet Parse(string key, PropertyValue value)
		{
			if (!string.IsNullOrEmpty(key) && value != null)
			{
				string[] parts = key.Split(new char[]
				{
					':'
				});
				byte record;
				byte dataSet;
				// The key needs exactly two parts, each between 0 and 255. "2:5" parses, while
				// "2:5:1" and "300:5" return null. A value type not listed below also falls
				// through to null.
				if (parts.Length == 2 && byte.TryParse(parts[0], out record) && byte.TryParse(parts[1], out dataSet))
				{
					switch (value.Type)
					{
					case MetadataPropertyType.String:
						return new IptcDataSet(record, dataSet, value.ToClass<string>());
					case MetadataPropertyType.Integer:
						return new IptcDataSet(record, dataSet, value.ToStruct<int>(0));
					case MetadataPropertyType.DateTime:
						return new IptcDataSet(record, dataSet, value.ToStruct<DateTime>(DateTime.MinValue));
					case MetadataPropertyType.ByteArray:
						return new IptcDataSet(record, dataSet, value.ToArray<byte>());
					case MetadataPropertyType.StringArray:
						return FromArray(record, dataSet, value.ToArray<string>());
					case MetadataPropertyType.IntegerArray:
						return FromArray(record, dataSet, value.ToArray<int>());
					}
				}
			}
			return null;
		}
		internal IEnumerable<PropertyValue> GetPropertyValues()
		{
			// A null value yields nothing, a single value yields itself, and an array yields each
			// element. This keeps merging from nesting arrays inside arrays.
			if (Value.IsNull())
			{
				yield break;
			}
			if (Value.Type != MetadataPropertyType.PropertyValueArray)
			{
				yield return Value;
				yield break;
			}
			PropertyValue[] array = Value.ToArray<PropertyValue>();
			for (int i = 0; i < array.Length; i++)
			{
				yield return array[i];
			}
			yield break;
		}
		private static IptcDataSet FromArray<T>(byte recordNumber, byte dataSetNumber, T[] values)
		{
			if (values != null)
			{
				List<PropertyValue> list = new List<PropertyValue>();
				foreach (T item in values)
				{
					PropertyValue propertyValue = PropertyValue.FromObject(item);
					if (propertyValue != null)
					{
						list.Add(propertyValue);
					}
				}
				// Items that PropertyValue.FromObject turns into null are dropped. If none remain,
				// including for an empty input array, the result is null rather than a data set
				// with no values, so later code can rely on element [0] existing.
				if (list.Count > 0)
				{
					return new IptcDataSet(recordNumber, dataSetNumber, list.ToArray());
				}
			}
			return null;
		}
	}
}
