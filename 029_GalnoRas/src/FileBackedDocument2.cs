/*
 * Tracks, as one flag, whether a resource verified by ResourceCrypto is loaded. LoadFromFile reads
 * the whole file into memory under a lock shared by all instances and hands the data to
 * LoadFromData. LoadFromData sets the flag from TryVerify. Store resets the crypto state for a
 * product and marks the resource loaded, while Unload only clears the flag.
 */
using System.IO;

internal sealed class FileBackedDocument2
{
    /// <summary>
    /// Static, so the lock serializes file loads across all instances; direct LoadFromData calls do
    /// not take it.
    /// </summary>
    private static readonly object SyncRoot = new object();

    private bool isLoaded;

    public bool IsLoaded()
    {
        return isLoaded;
    }

    private void SetLoaded(bool value)
    {
        isLoaded = value;
    }

    public void LoadFromFile(string path, ProductInfo product)
    {
        lock (SyncRoot)
        {
            using (ReadOnlyStreamWrapper data = ReadFile(path))
            {
                LoadFromData(data, product);
            }
        }
    }

    public void LoadFromData(ReadOnlyStreamWrapper data, ProductInfo product)
    {
        ResourceCrypto crypto = new ResourceCrypto();
        try
        {
            SetLoaded(crypto.TryVerify(data, product));
        }
        catch
        {
            // Clears the flag before rethrowing, so a failed verification never leaves an earlier
            // loaded state in place.
            SetLoaded(false);
            throw;
        }
    }

    public void Unload()
    {
        SetLoaded(false);
    }

    public void Store(ProductInfo product)
    {
        ResourceCrypto crypto = new ResourceCrypto();
        crypto.Reset(product);
        SetLoaded(true);
    }

    public byte[] ToBytes()
    {
        ResourceCrypto crypto = new ResourceCrypto();
        return crypto.LoadEmbeddedResource();
    }

    private ReadOnlyStreamWrapper ReadFile(string path)
    {
        using (FileStream stream = File.OpenRead(path))
        {
            // The buffer is sized from the file length so the whole file is held in memory.
            byte[] buffer = new byte[stream.Length];
            stream.Read(buffer, 0, buffer.Length);
            return new ReadOnlyStreamWrapper(buffer);
        }
    }
}
