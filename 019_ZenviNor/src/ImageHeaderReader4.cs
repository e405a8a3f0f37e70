/// <summary>
/// Reads a raster-operation header: a uint code mapped to a RasterOperation, then four Int16 values
/// stored as major, minor, revision and build. These go into a CadStateHolder that replaces the
/// caller's record, 12 bytes in all.
/// </summary>
internal sealed class ImageHeaderReader4 : RecordReaderBase
{
    #region Overrides
    internal override bool ReadFrom(ref ShapeRecord5 A_0, System.IO.Stream A_1)
    {
        CadStateHolder state = new CadStateHolder(A_0);
        System.IO.BinaryReader reader = new System.IO.BinaryReader(A_1);
        uint code = reader.ReadUInt32();
        RasterOperation operation = RasterOperation.BLACKNESS;
        if (RasterOpCodes.TryGetOperation(ref operation, code))
        {
            state.SetOwner(operation);
        }
        else
        {
            // An unknown code returns false and leaves the record unchanged, though its 4 code
            // bytes have already been consumed.
            return false;
        }

        state.SetMajor(reader.ReadInt16());
        state.SetMinor(reader.ReadInt16());
        state.SetRevision(reader.ReadInt16());
        state.SetBuild(reader.ReadInt16());

        A_0 = state;

        return true;
    }
    #endregion
}
