/*
 * Translates between raw IPTC records and typed IptcDataSet values. Reading picks a decoder from
 * the record number and data-set number: short, string or date for listed application and envelope
 * fields, and the generic CreateDataSet for the rest or when typed decoding throws. Writing
 * reverses this, turning each data set, or each element of an array value, into its own DataRecord
 * with bytes from GetBytes. One wrapped IptcConverter, built with UTF-8 and the given byte-order
 * flag, serves both directions.
 */
using System;
using System.Collections.Generic;
using System.Text;
using GalnoRas.Metadata.Common;
using GalnoRas.Metadata.Standards.Iptc;

internal sealed class IptcConverter2
{
    /// <summary>
    /// Shared by decoding and encoding, so both use the same string encoding and byte order.
    /// </summary>
    private readonly IptcConverter converter;

    public IptcConverter2(bool byteOrderFlag)
    {
        Encoding encoding = new UTF8Encoding();
        ByteConverter byteConverter = new ByteConverter(byteOrderFlag);
        converter = new IptcConverter(encoding, byteConverter);
    }

    /// <summary>
    /// The result has one entry per input block, in the same order.
    /// </summary>
    public IptcDataSet[] ConvertDataSets(DataRecord[] blocks)
    {
        Guard.ThrowIfNull(blocks, "blocks");
        List<IptcDataSet> result = new List<IptcDataSet>();
        foreach (DataRecord block in blocks)
        {
            IptcDataSet dataSet;
            // Any exception from the typed path falls back to the generic data set, so one unusual
            // record does not abort the batch; an exception from the fallback itself still
            // propagates.
            try
            {
                dataSet = ConvertDataSet(block);
            }
            catch
            {
                dataSet = converter.CreateDataSet(block);
            }
            result.Add(dataSet);
        }
        return result.ToArray();
    }

    public IptcDataSet ConvertDataSet(DataRecord dataBlock)
    {
        Guard.ThrowIfNull(dataBlock, "dataBlock");
        // The record number selects the family; the data-set number is then cast to that family's
        // own enum.
        IptcRecordType recordType = (IptcRecordType)dataBlock.Record();
        if (recordType == IptcRecordType.ApplicationRecord)
        {
            IptcApplicationRecordDataSet applicationDataSet = (IptcApplicationRecordDataSet)dataBlock.DataSet();
            return ConvertApplicationDataSet(applicationDataSet, dataBlock);
        }
        if (recordType == IptcRecordType.EnvelopeRecord)
        {
            IptcEnvelopeRecordDataSet envelopeDataSet = (IptcEnvelopeRecordDataSet)dataBlock.DataSet();
            return ConvertEnvelopeDataSet(envelopeDataSet, dataBlock);
        }
        // Records that are neither application nor envelope keep their raw form through the
        // generic decoder.
        return converter.CreateDataSet(dataBlock);
    }

    /// <summary>
    /// This is an iterator, so the null guard runs when enumeration starts, not when the method is
    /// called.
    /// </summary>
    public IEnumerable<DataRecord> EnumerateRawDataSets(IptcDataSet dataSet)
    {
        Guard.ThrowIfNull(dataSet, "dataSet");
        if (dataSet.Value.Type == MetadataPropertyType.PropertyValueArray)
        {
            // Three keyword values yield three records sharing the same record and data-set
            // numbers; a null array yields none.
            PropertyValue[] values = dataSet.Value.ToArray<PropertyValue>();
            if (values != null)
            {
                foreach (PropertyValue value in values)
                {
                    byte[] data = GetBytes(value);
                    // The length field is the encoded byte count, so a null element produces a
                    // zero-length record.
                    yield return new DataRecord(dataSet.RecordNumber, dataSet.DataSetNumber, data.Length, data);
                }
            }
        }
        else
        {
            byte[] data = GetBytes(dataSet.Value);
            yield return new DataRecord(dataSet.RecordNumber, dataSet.DataSetNumber, data.Length, data);
        }
    }

    /// <summary>
    /// Output can be longer than the input when array values expand; a null argument throws when
    /// foreach starts.
    /// </summary>
    public DataRecord[] ToRawDataSets(IEnumerable<IptcDataSet> dataSets)
    {
        List<DataRecord> result = new List<DataRecord>();
        foreach (IptcDataSet dataSet in dataSets)
        {
            result.AddRange(EnumerateRawDataSets(dataSet));
        }
        return result.ToArray();
    }

    /// <summary>
    /// RecordVersion decodes as a short, the listed text fields as strings, the five date fields as
    /// dates, and all others generically.
    /// </summary>
    private IptcDataSet ConvertApplicationDataSet(IptcApplicationRecordDataSet dataSet, DataRecord dataBlock)
    {
        Guard.ThrowIfNull(dataBlock, "dataBlock");
        switch (dataSet)
        {
            case IptcApplicationRecordDataSet.RecordVersion:
                return converter.CreateShortDataSet(dataBlock);
            case IptcApplicationRecordDataSet.Category:
            case IptcApplicationRecordDataSet.FixtureIdentifier:
            case IptcApplicationRecordDataSet.Keywords:
            case IptcApplicationRecordDataSet.ContentLocationCode:
            case IptcApplicationRecordDataSet.ContentLocationName:
            case IptcApplicationRecordDataSet.ReferenceService:
            case IptcApplicationRecordDataSet.OriginatingProgram:
            case IptcApplicationRecordDataSet.ProgramVersion:
            case IptcApplicationRecordDataSet.Byline:
            case IptcApplicationRecordDataSet.BylineTitle:
            case IptcApplicationRecordDataSet.City:
            case IptcApplicationRecordDataSet.SubLocation:
            case IptcApplicationRecordDataSet.ProvinceState:
            case IptcApplicationRecordDataSet.PrimaryLocationCode:
            case IptcApplicationRecordDataSet.PrimaryLocationName:
            case IptcApplicationRecordDataSet.Headline:
            case IptcApplicationRecordDataSet.Credit:
            case IptcApplicationRecordDataSet.Source:
            case IptcApplicationRecordDataSet.CopyrightNotice:
            case IptcApplicationRecordDataSet.Contact:
            case IptcApplicationRecordDataSet.CaptionAbstract:
            case IptcApplicationRecordDataSet.WriterEditor:
                return converter.CreateStringDataSet(dataBlock);
            case IptcApplicationRecordDataSet.ReleaseDate:
            case IptcApplicationRecordDataSet.ExpirationDate:
            case IptcApplicationRecordDataSet.ReferenceDate:
            case IptcApplicationRecordDataSet.DateCreated:
            case IptcApplicationRecordDataSet.DigitalCreationDate:
                return converter.CreateDateDataSet(dataBlock);
            default:
                return converter.CreateDataSet(dataBlock);
        }
    }

    private IptcDataSet ConvertEnvelopeDataSet(IptcEnvelopeRecordDataSet dataSet, DataRecord dataBlock)
    {
        Guard.ThrowIfNull(dataBlock, "dataBlock");
        // Envelope fields follow the same three-way split, with DateSent the only date.
        if (dataSet == IptcEnvelopeRecordDataSet.ArmIdentifier
            || dataSet == IptcEnvelopeRecordDataSet.ArmVersion
            || dataSet == IptcEnvelopeRecordDataSet.ModelVersion
            || dataSet == IptcEnvelopeRecordDataSet.FileFormat
            || dataSet == IptcEnvelopeRecordDataSet.FileFormatVersion)
        {
            return converter.CreateShortDataSet(dataBlock);
        }
        if (dataSet == IptcEnvelopeRecordDataSet.Destination
            || dataSet == IptcEnvelopeRecordDataSet.ServiceIdentifier
            || dataSet == IptcEnvelopeRecordDataSet.ProductID)
        {
            return converter.CreateStringDataSet(dataBlock);
        }
        if (dataSet == IptcEnvelopeRecordDataSet.DateSent)
        {
            return converter.CreateDateDataSet(dataBlock);
        }
        return converter.CreateDataSet(dataBlock);
    }

    private byte[] GetBytes(PropertyValue value)
    {
        // A null reference or null-valued property encodes to an empty array rather than throwing.
        byte[] result = new byte[0];
        if (value != null && !value.IsNull())
        {
            switch (value.Type)
            {
                case MetadataPropertyType.DateTime:
                    DateTime? date = value.ToStruct<DateTime>();
                    if (date.HasValue)
                    {
                        result = converter.EncodeDate(date.Value);
                    }
                    break;
                case MetadataPropertyType.Integer:
                    int? number = value.ToStruct<int>();
                    if (number.HasValue)
                    {
                        // In an unchecked context the cast wraps: 70000 becomes 4464 and -1
                        // becomes 65535.
                        result = converter.EncodeUInt16((ushort)number.Value);
                    }
                    break;
                case MetadataPropertyType.String:
                    result = converter.EncodeString(value.ToString());
                    break;
                case MetadataPropertyType.ByteArray:
                    result = value.ToArray<byte>();
                    break;
                default:
                    // Any other property type throws, which stops the enumeration for that data
                    // set.
                    throw new InvalidOperationException("Invalid Iptc property type: " + value.Type.ToString());
            }
        }
        return result;
    }
}
