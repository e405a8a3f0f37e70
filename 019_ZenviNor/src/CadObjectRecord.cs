/// <summary>
/// Holds the handle, owner, reactor handle, xdictionary handle and extended data of a CAD object,
/// exposed through get/set pairs. Equality and hashing cover the base key and every one of these
/// fields, so a record keeps a stable hash only while its fields are unchanged.
/// </summary>
internal sealed class CadObjectRecord : CacheKeyBase
{
    private uint handle;
    private DicomFileInfo owner;
    private uint reactorHandle;
    private uint xDictionaryHandle;
    private byte[] extendedData;

    internal uint GetHandle()
    {
        return handle;
    }

    internal void SetHandle(uint value)
    {
        handle = value;
    }

    internal DicomFileInfo GetOwner()
    {
        return owner;
    }

    internal void SetOwner(DicomFileInfo value)
    {
        owner = value;
    }

    internal uint GetReactorHandle()
    {
        return reactorHandle;
    }

    internal void SetReactorHandle(uint value)
    {
        reactorHandle = value;
    }

    internal uint GetXDictionaryHandle()
    {
        return xDictionaryHandle;
    }

    internal void SetXDictionaryHandle(uint value)
    {
        xDictionaryHandle = value;
    }

    internal byte[] GetExtendedData()
    {
        return extendedData;
    }

    internal void SetExtendedData(byte[] value)
    {
        extendedData = value;
    }

    /// <summary>
    /// Compares the base key first, then the handle, and then the owner through object.Equals,
    /// which treats two nulls as equal. The extended data is compared last, by content through
    /// TextLayout2.ArraysEqual.
    /// </summary>
    protected bool EqualsCore(CadObjectRecord other)
    {
        if (!KeyEquals(other))
        {
            return false;
        }

        if (handle != other.handle)
        {
            return false;
        }

        if (object.Equals(owner, other.owner) && reactorHandle == other.reactorHandle && xDictionaryHandle == other.xDictionaryHandle)
        {
            return TextLayout2.ArraysEqual<byte>(extendedData, other.extendedData);
        }

        return false;
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if (object.ReferenceEquals(this, obj))
        {
            return true;
        }

        // Requires the exact same runtime type, so an object of any other type is never equal to a
        // record.
        if (obj.GetType() != GetType())
        {
            return false;
        }

        return EqualsCore((CadObjectRecord)obj);
    }

    public override int GetHashCode()
    {
        unchecked
        {
            // In unchecked, each multiply by 397 wraps on overflow instead of throwing. Handles
            // above int.MaxValue become negative after the cast, which still hashes consistently.
            int hash = base.GetHashCode() * 397;
            hash = (hash ^ (int)handle) * 397;
            // A null owner adds 0, matching EqualsCore, which treats two null owners as equal.
            int ownerHash = owner != null ? owner.GetHashCode() : 0;
            // Hashes the array contents, so records equal by content hash the same.
            return (((hash ^ ownerHash) * 397 ^ (int)reactorHandle) * 397 ^ (int)xDictionaryHandle) * 397 ^ ArrayHelper.GetArrayHashCode(extendedData);
        }
    }
}
