using System;
using SelneNo.FileFormats.Wmf.Objects;

/// <summary>
/// Implements WmfDeleteObject object loader class to load binary WMF records to records objects
/// </summary>
internal sealed class DeleteObjectHandler : WmfRecordHandler2
{
    /// <summary>
    /// Loads record from stream to record according to record specific algorithm
    /// </summary>
    /// <param name="o">Record object to load data to</param>
    /// <param name="reader">WmfObject data reader</param>
    /// <param name="r">WmfRecord do load parameters from</param>
    public override void ReadPayload(WmfObject o, WmfReader reader, WmfRecord r)
    {
        WmfDeleteObject deleteObject;
        // A record object of the wrong type is rejected with ArgumentException before anything is
        // read.
        if ((deleteObject = o as WmfDeleteObject) == null)
        {
            throw new ArgumentException((GetType().Name + StringDecoder.DecodeString(312920616)) + o.GetType().Name);
        }

        // The object index is an unsigned 16-bit value.
        deleteObject.ObjectIndex = reader.ReadUInt16();

        // cleanup used object
        reader.FreeHandle(deleteObject.ObjectIndex);
    }

    /// <summary>
    /// Saves objects record to binary writer
    /// </summary>
    /// <param name="o">Object to save data from</param>
    /// <param name="writer">WmfObject data writer</param>
    public override void WritePayload(WmfObject o, BinaryStreamWriter writer)
    {
        WmfDeleteObject deleteObject;
        if ((deleteObject = o as WmfDeleteObject) == null)
        {
            throw new ArgumentException((GetType().Name + StringDecoder.DecodeString(312920581)) + o.GetType().Name);
        }

        // Writing only stores the index. The handle table is released only when reading.
        writer.WriteWord(deleteObject.ObjectIndex);
    }
}
