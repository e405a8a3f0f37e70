/*
 * Holds the data sets of one IPTC record number as a package keyed by "record:dataset". The
 * constructor keeps only the data sets whose record number matches. It merges repeats of the same
 * key into one data set that holds all their values. Every store goes through SetDataSet, which
 * registers a descriptor the first time a key is seen and links the data set to it. Readers use
 * GetFirstValue or GetWrappedValue to see a key as one value or as an array.
 */
namespace GalnoRas.Metadata.Standards.Iptc
{
	using GalnoRas.Metadata.Common;
	using GalnoRas.Metadata.Tagging;
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Globalization;
	using System.Runtime.InteropServices;
	[ComVisible(false)]
	public class IptcRecord : CustomPackage
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private byte recordNumber;
		internal IptcRecord(byte recordNumber, IptcDataSet[] dataSets) : 
				base(MetadataType.Iptc)
		{
			Guard.ThrowIfNull(dataSets, "dataSets");
			RecordNumber = recordNumber;
			IptcDataSet[] array = dataSets;
			for (int i = 0; i < array.Length; i++)
			{
				// Data sets belonging to other records are skipped without error, so one shared
				// array can feed several record objects.
				IptcDataSet iptcDataSet = array[i];
				if (iptcDataSet.RecordNumber == RecordNumber)
				{
					MergeDataSet(iptcDataSet);
				}
			}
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
		public IptcDataSet this[byte dataSetNumber] => (IptcDataSet)base[IptcDataSet.FormatKey(RecordNumber, dataSetNumber)];
		internal void AddDataSet(IptcDataSet dataSet)
		{
			SetDataSet(dataSet);
		}
		internal void MergeDataSet(IptcDataSet dataSet)
		{
			// For example, an existing "2:25" holding one value and an incoming "2:25" holding two
			// become a single "2:25" with three values in arrival order. The merged data set
			// replaces the old entry.
			if (Dictionary.ContainsKey(dataSet.Name))
			{
				IptcDataSet iptcDataSet = (IptcDataSet)Dictionary[dataSet.Name];
				List<PropertyValue> list = new List<PropertyValue>();
				list.AddRange(iptcDataSet.GetPropertyValues());
				list.AddRange(dataSet.GetPropertyValues());
				SetDataSet(new IptcDataSet(iptcDataSet.RecordNumber, iptcDataSet.DataSetNumber, list.ToArray()));
			}
			else
			{
				SetDataSet(dataSet);
			}
		}
		internal override MetadataProperty CreateProperty(string name, PropertyValue value)
		{
			IptcDataSet iptcDataSet = IptcDataSet.Parse(name, value);
			if (iptcDataSet != null)
			{
				// An unknown key gets a descriptor typed by the element type, so an array-valued
				// data set is described by the type of its items.
				if (!GetDescriptors().ContainsKey(name))
				{
					GetDescriptors().Add(iptcDataSet.Name, new TypedPropertyDescriptor(iptcDataSet.Name, GetElementType(iptcDataSet), PropertyAccessLevels.Full));
				}
				iptcDataSet.Descriptor = GetDescriptors()[name];
			}
			return iptcDataSet;
		}
		internal static string FormatNumber(byte number)
		{
			return number.ToString(CultureInfo.InvariantCulture);
		}

		internal PropertyValue GetFirstValue(string name)
		{
			PropertyValue propertyValue = GetValue(name);
			if (propertyValue.Type == MetadataPropertyType.PropertyValueArray)
			{
				PropertyValue[] array = propertyValue.ToArray<PropertyValue>();
				if (array.Length <= 0)
				{
					// An empty array yields an empty value rather than an index error.
					return PropertyValue.CreateEmpty();
				}
				return array[0];
			}
			else
			{
				return propertyValue;
			}
		}

		internal PropertyValue GetWrappedValue(string name)
		{
			PropertyValue propertyValue = GetValue(name);
			if (propertyValue.Type == MetadataPropertyType.PropertyValueArray || propertyValue.IsNull())
			{
				return propertyValue;
			}
			return new PropertyValue(new PropertyValue[]
			{
					propertyValue
			});
		}
		private void SetDataSet(IptcDataSet dataSet)
		{
			Dictionary[dataSet.Name] = dataSet;
			// The descriptor's type is fixed by the first data set stored under a key. Later
			// stores under that key, such as merged arrays, reuse the existing descriptor.
			if (!GetDescriptors().ContainsKey(dataSet.Name))
			{
				GetDescriptors().Add(dataSet.Name, new TypedPropertyDescriptor(dataSet.Name, dataSet.Value.Type, PropertyAccessLevels.Full));
			}
			dataSet.Descriptor = GetDescriptors()[dataSet.Name];
			LogAddOrUpdate(dataSet.Name);
		}
		private MetadataPropertyType GetElementType(IptcDataSet dataSet)
		{
			if (dataSet.Value.Type == MetadataPropertyType.PropertyValueArray)
			{
				// Parse builds an array only when FromArray keeps at least one item, so element
				// [0] exists for data sets coming through CreateProperty.
				return dataSet.Value.ToArray<PropertyValue>()[0].Type;
			}
			return dataSet.Value.Type;
		}
	}
}
