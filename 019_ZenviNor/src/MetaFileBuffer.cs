/// <summary>
/// Gathers the records of a WMF embedded-EMF sequence and joins their pixel data. AddRecord appends
/// each record and recomputes whether the set is complete. ToBytes returns the pixel data of all
/// records concatenated in the order they were added, or null while the set is incomplete.
/// </summary>
internal sealed class MetaFileBuffer : ShapeRecord5 {
    private System.Collections.Generic.List<BitmapHeaderData> records;

    public MetaFileBuffer() {
        SetLink(WmfRecordType.WmfEmbeddedEmf);
        records = new System.Collections.Generic.List<BitmapHeaderData>();
    }

    private bool complete;

    public bool IsComplete() {
        return complete;
    }

    private void SetComplete(bool value) {
        complete = value;
    }

    private short reserved;

    public bool IsEmpty() {
        return records.Count == 0;
    }

    public byte[] ToBytes() {
        if (IsComplete()) {
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            try {
                foreach (BitmapHeaderData record in records) {
                    stream.Write(
                        record.GetPixelData(),
                        0,
                        record
                            .GetPixelData()
                            .Length);
                }

                return stream.ToArray();
            } finally {
                ((System.IDisposable)stream).Dispose();
            }
        }

        return null;
    }

    public void AddRecord(BitmapHeaderData record) {
        records.Add(record);
        // Complete only when this record's data offset is 0 and the list size equals its
        // GetYResolution value. For example, with a value of 3, the third such record completes
        // the set, and a fourth add clears the flag again.
        SetComplete(record.GetDataOffset() == 0u && records.Count == (uint)record.GetYResolution());
    }
}
