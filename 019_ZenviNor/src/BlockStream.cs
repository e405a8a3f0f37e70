/// <summary>
/// Exposes one record entry of a compound document as a block that can be read and written. Both
/// operations first run ValidateLeaf. Writing calls the owner's dibt and then dicq with the data,
/// and reading returns the owner's dicr.
/// </summary>
internal sealed class BlockStream : DirectoryEntryBase
{
    internal BlockStream(CompoundDocument ownerIFC, IRecordEntry desFile)
        : base(ownerIFC)
    {
        if (desFile == null || desFile.GetCount() < 0)
        {
            throw new eul(ResourceStrings2.GetString(-923275635));
        }

        SetEntry(desFile);
    }

    public void WriteBlock(byte[] recoveryData)
    {
        ValidateLeaf();
        GetOwner().dibt(this);
        GetOwner().dicq(this, recoveryData);
    }

    public byte[] ReadBlock()
    {
        ValidateLeaf();
        return GetOwner().dicr(this);
    }
}
