internal abstract class HmacHashBase : StreamCompressorBase
{
    protected HmacHashBase()
    {
    }

    #region Fields

    /// <summary>
    /// Flag set when Update has been called
    /// </summary>
    private bool isUpdated;

    /// <summary>
    /// Input padding
    /// </summary>
    private byte[] innerPadding;

    /// <summary>
    /// Output padding
    /// </summary>
    private byte[] outerPadding;


    /// <summary>
    /// A shortcut to the key
    /// </summary>
    protected byte[] key;


    /// <summary>
    /// The inner hash function
    /// </summary>
    internal ByteBufferWriter innerHash;

    /// <summary>
    /// The final outer hash function
    /// </summary>
    internal ByteBufferWriter outerHash;

    /// <summary>
    /// Block size of input
    /// </summary>
    private int blockSize = 64;

    #endregion

    #region IDisposable methods

    #region DisposeObject method


    /// <summary>
    /// Deletes all arrays that stores  temporary values about the object.
    /// </summary>
    protected override void ReleaseBuffers(bool disposing)
    {
        // This means Dispose() was called.
        if (disposing == true)
        {

            // Clear key remnants
            if (key != null)
                System.Array.Clear(key, 0, key.Length);
            key = null;

            // Clear ipad remnants
            if (innerPadding != null)
                System.Array.Clear(innerPadding, 0, innerPadding.Length);

            // Clear opad remnants
            if (outerPadding != null)
                System.Array.Clear(outerPadding, 0, outerPadding.Length);
        }

        base.ReleaseBuffers(disposing);
    }
    #endregion

    #endregion

    #region CryptoManaged methods

    /// <summary>
    /// Update Hash Process.
    /// </summary>
    protected override void WriteBlock(byte[] data, int offset, int count)
    {
        // First hash with (ipad XOR key)
        if (isUpdated != true)
        {
            innerHash.Write(innerPadding, 0, innerPadding.Length);
            isUpdated = true;
        }

        // Processes data normally
        innerHash.Write(data, offset, count);
    }

    /// <summary>
    /// Computes the HMAC value.
    /// </summary>
    protected override byte[] GetBytesWritten()
    {
        // First hash with (ipad XOR key)
        if (isUpdated != true)
        {
            innerHash.Write(innerPadding, 0, innerPadding.Length);
            isUpdated = true;
        }

        // Finish pending hash (already contains (ipad XOR key) from keying)
        byte[] result = innerHash.GetBytes();

        // Then hash with (opad XOR key)
        outerHash.Write(outerPadding, 0, outerPadding.Length);

        // Add result from finishing of inner
        outerHash.Write(result, 0, result.Length);

        // Clean up
        isUpdated = false;

        // return completing hash
        return outerHash.GetBytes();
    }

    #endregion

    #region HMAC methods
    /// <summary>
    /// Reset hash function
    /// </summary>
    internal override void CopyOutput()
    {
        innerHash.Flush();
        outerHash.Flush();
        isUpdated = false;
    }

    /// <summary>
    /// Initial hash parametrization.
    /// The data key with the execution of hash algorithms.
    /// </summary>
    internal void SetKey(byte[] value)
    {
        if (innerPadding == null)
            innerPadding = new byte[GetBlockSize()];
        if (outerPadding == null)
            outerPadding = new byte[GetBlockSize()];

        // If key is larger than blocksize we hash it.
        key = (value.Length > GetBlockSize()) ? innerHash.agte(value) : (byte[])value.Clone();

        // (re)initialize
        InitializePadding();
    }

    /// <summary>
    /// Get hash key  value
    /// </summary>
    internal byte[] GetKey()
    {
        return (byte[])key.Clone();
    }

    /// <summary>
    /// Sets inner and outer padding
    /// </summary>
    private void InitializePadding()
    {
        for (int i = 0; i < GetBlockSize(); ++i)
        {
            innerPadding[i] = 0x36;
            outerPadding[i] = 0x5c;
        }

        for (int i = 0; i < key.Length; ++i)
        {
            innerPadding[i] = (byte)(innerPadding[i] ^ key[i]);
            outerPadding[i] = (byte)(outerPadding[i] ^ key[i]);
        }
    }

    /// <summary>
    /// Gets State: the block size of input (the default is 512). 
    /// </summary>
    protected int GetBlockSize()
    {
        return blockSize;
    }

    /// <summary>
    /// Sets State: the block size of input (the default is 512). 
    /// </summary>
    protected void SetBlockSize(int value)
    {
        blockSize = value;
    }

    /// <summary>
    /// Initial hash parametrization.
    /// The data key with the execution of hash algorithms.
    /// </summary>
    internal void ResetKey(byte[] value)
    {
        SetKey(value);
    }

    #endregion
}
