/*
 * Reads one named resource stream into a static byte array the first time the type is used. It
 * also creates a Hashtable and a lock object.
 */
using System.IO;

internal sealed class ResourceCache
{
    private static readonly byte[] data;
    private static readonly System.Collections.Hashtable cache;
    private static readonly object syncRoot;

    /// <summary>
    /// The private constructor prevents instances, since all state is static.
    /// </summary>
    private ResourceCache()
    {
    }

    static ResourceCache()
    {
        cache = new System.Collections.Hashtable();
        syncRoot = new object();
        using (Stream stream = CultureHolder.nah(StringTable.szd(1625583400)))
        {
            data = new byte[(int)stream.Length];
            stream.Read(data, 0, data.Length);
        }
    }
}
