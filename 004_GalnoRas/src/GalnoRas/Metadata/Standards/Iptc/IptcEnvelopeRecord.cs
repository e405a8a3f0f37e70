/*
 * Exposes the IPTC envelope record as typed properties, each mapped to a data set key built from
 * this record's number and a data set enum value. Getters read the first stored value through
 * GetFirstValue, so a repeated data set shows only its first entry. Setters pass the value to
 * SetValue under the same key. The write-only plural setters store a whole array under the key
 * that the singular property reads. FetchKnownPropertyDescriptors declares the value type for each
 * known data set key.
 */
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Tagging;
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace GalnoRas.Metadata.Standards.Iptc;

[ComVisible(false)]
public sealed class IptcEnvelopeRecord : IptcRecord
{
    public ushort? ModelVersion
    {
        get
        {
            // The stored value is read as an int and narrowed to ushort?, in line with the
            // integer-typed descriptors this record declares.
            return (ushort?)GetDataSetValue(IptcEnvelopeRecordDataSet.ModelVersion).ToStruct<int>();
        }
        set
        {
            // A null argument stores null. Otherwise the ushort is widened to int before storing,
            // so the value is kept as an integer rather than an unsigned type.
            int? valueOrDefault = default(int?);
            if (value.HasValue)
            {
                valueOrDefault = value.GetValueOrDefault();
            }
            SetDataSetValue(IptcEnvelopeRecordDataSet.ModelVersion, ((int?)valueOrDefault).HasValue ? new int?(value.Value) : ((int?)null));
        }
    }

    public string Destination
    {
        get
        {
            return GetDataSetValue(IptcEnvelopeRecordDataSet.Destination).ToClass<string>();
        }
        set
        {
            SetDataSetValue(IptcEnvelopeRecordDataSet.Destination, value);
        }
    }

    /// <summary>
    /// Stores several destinations under the Destination key. The Destination getter then returns
    /// only the first of them.
    /// </summary>
    public string[] Destinations
    {
        set
        {
            SetDataSetValue(IptcEnvelopeRecordDataSet.Destination, value);
        }
    }

    public ushort? FileFormat
    {
        get
        {
            return (ushort?)GetDataSetValue(IptcEnvelopeRecordDataSet.FileFormat).ToStruct<int>();
        }
        set
        {
            // Same null handling and widening to int as the ModelVersion setter.
            int? valueOrDefault = default(int?);
            if (value.HasValue)
            {
                valueOrDefault = value.GetValueOrDefault();
            }
            SetDataSetValue(IptcEnvelopeRecordDataSet.FileFormat, ((int?)valueOrDefault).HasValue ? new int?(value.Value) : ((int?)null));
        }
    }

    public ushort? FileFormatVersion
    {
        get
        {
            return (ushort?)GetDataSetValue(IptcEnvelopeRecordDataSet.FileFormatVersion).ToStruct<int>();
        }
        set
        {
            // Same null handling and widening to int as the ModelVersion setter.
            int? valueOrDefault = default(int?);
            if (value.HasValue)
            {
                valueOrDefault = value.GetValueOrDefault();
            }
            SetDataSetValue(IptcEnvelopeRecordDataSet.FileFormatVersion, ((int?)valueOrDefault).HasValue ? new int?(value.Value) : ((int?)null));
        }
    }

    public string ServiceIdentifier
    {
        get
        {
            return GetDataSetValue(IptcEnvelopeRecordDataSet.ServiceIdentifier).ToClass<string>();
        }
        set
        {
            SetDataSetValue(IptcEnvelopeRecordDataSet.ServiceIdentifier, value);
        }
    }

    public string ProductID
    {
        get
        {
            return GetDataSetValue(IptcEnvelopeRecordDataSet.ProductID).ToClass<string>();
        }
        set
        {
            SetDataSetValue(IptcEnvelopeRecordDataSet.ProductID, value);
        }
    }

    /// <summary>
    /// Like Destinations, this fills the ProductID key with an array, and ProductID reads back only
    /// its first item.
    /// </summary>
    public string[] ProductIds
    {
        set
        {
            SetDataSetValue(IptcEnvelopeRecordDataSet.ProductID, value);
        }
    }

    public DateTime? DateSent
    {
        get
        {
            return GetDataSetValue(IptcEnvelopeRecordDataSet.DateSent).ToStruct<DateTime>();
        }
        set
        {
            // The nullable DateTime is passed to SetValue without any conversion, unlike the
            // ushort setters.
            SetDataSetValue(IptcEnvelopeRecordDataSet.DateSent, value);
        }
    }

    /// <summary>
    /// The enum is cast to its byte data set number and looked up through IptcRecord's byte
    /// indexer, which prefixes this record's number to form the key.
    /// </summary>
    public IptcDataSet this[IptcEnvelopeRecordDataSet dataSetNumber] => (IptcDataSet)base[(byte)dataSetNumber];

    internal override IEnumerable<PropertyDescriptor> FetchKnownPropertyDescriptors()
    {
        // Each descriptor pairs a key under this record's number with a value type and full
        // access. Only the first two also attach tags.
        yield return new TypedPropertyDescriptor(IptcDataSet.FormatKey(base.RecordNumber, 20), MetadataPropertyType.Integer, PropertyAccessLevels.Full, Tags.Content.FileFormat);
        yield return new TypedPropertyDescriptor(IptcDataSet.FormatKey(base.RecordNumber, 50), MetadataPropertyType.String, PropertyAccessLevels.Full, Tags.PropertyType.Identifier);
        yield return new TypedPropertyDescriptor(IptcDataSet.FormatKey(base.RecordNumber, 120), MetadataPropertyType.Integer, PropertyAccessLevels.Full);
        yield return new TypedPropertyDescriptor(IptcDataSet.FormatKey(base.RecordNumber, 122), MetadataPropertyType.Integer, PropertyAccessLevels.Full);
        yield return new TypedPropertyDescriptor(IptcDataSet.FormatKey(base.RecordNumber, 0), MetadataPropertyType.Integer, PropertyAccessLevels.Full);
        yield return new TypedPropertyDescriptor(IptcDataSet.FormatKey(base.RecordNumber, 22), MetadataPropertyType.Integer, PropertyAccessLevels.Full);
        yield return new TypedPropertyDescriptor(IptcDataSet.FormatKey(base.RecordNumber, 5), MetadataPropertyType.String, PropertyAccessLevels.Full);
        yield return new TypedPropertyDescriptor(IptcDataSet.FormatKey(base.RecordNumber, 30), MetadataPropertyType.String, PropertyAccessLevels.Full);
        yield return new TypedPropertyDescriptor(IptcDataSet.FormatKey(base.RecordNumber, 70), MetadataPropertyType.DateTime, PropertyAccessLevels.Full);
    }

    /// <summary>
    /// Single-value read: if an array is stored under the key, its first element is returned, and
    /// an empty array gives an empty value.
    /// </summary>
    private PropertyValue GetDataSetValue(IptcEnvelopeRecordDataSet dataSet)
    {
        return GetFirstValue(IptcDataSet.FormatKey(base.RecordNumber, (byte)dataSet));
    }

    /// <summary>
    /// Unlike GetDataSetValue, this returns the array form. A single stored value is wrapped in a
    /// one-element array, while a null value is passed through unchanged.
    /// </summary>
    private PropertyValue GetDataSetValues(IptcEnvelopeRecordDataSet dataSet)
    {
        return GetWrappedValue(IptcDataSet.FormatKey(base.RecordNumber, (byte)dataSet));
    }

    /// <summary>
    /// Any object is forwarded to SetValue. The key is built the same way as in the getters, so a
    /// write is visible to the matching read.
    /// </summary>
    private void SetDataSetValue(IptcEnvelopeRecordDataSet dataSet, object value)
    {
        SetValue(IptcDataSet.FormatKey(base.RecordNumber, (byte)dataSet), value);
    }
}
