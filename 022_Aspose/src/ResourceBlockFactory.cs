using System.Collections.Generic;
using System.Text;
using Aspose.PSD.FileFormats.Psd;

/// <summary>
/// Resource block loader.
/// </summary>
internal sealed class ResourceBlockFactory : IResourceReader
{
    /// <summary>
    /// Resource block keys.
    /// </summary>
    readonly Dictionary<string, int> blockKeys;

    /// <summary>
    /// Initializes a new instance of the <see cref = "ResourceBlockFactory"/> class.
    /// </summary>
    public ResourceBlockFactory()
    {
        this.blockKeys = new Dictionary<string, int>();
        // Only this one key maps to a known block id; every other key gets -1.
        this.blockKeys[StringTable.DecodeString(2109644731)] = 0xFA3;
    }

    /// <summary>
    /// Gets the block key.
    /// </summary>
    /// <returns>The block key.</returns>
    public int GetBlockCount()
    {
        return 0xFA0;
    }

    /// <summary>
    /// Loads the resource block from the specified data.
    /// </summary>
    /// <param name="data">The data.</param>
    /// <returns>Returns the <see cref="ResourceBlock"/>.</returns>
    public ResourceBlock ParseBlock(byte[] data)
    {
        // The key is the first four bytes read as ASCII, so data must hold at least four bytes.
        string key = Encoding.ASCII.GetString(data, 0, 4);
        int blockKey;
        if (!this.blockKeys.TryGetValue(key, out blockKey))
        {
            // An unknown key is passed on as -1 rather than rejected.
            blockKey = -1;
        }

        return ResourceBlockFactory2.CreateBlock(blockKey, data);
    }
}
