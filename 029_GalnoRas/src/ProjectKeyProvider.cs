/// <summary>
/// An InstanceLocator for PribeVik.Project, found through FindInstanceConstructor at construction.
/// It supplies four longs and a byte encoding for text, and its comparison step hands the instance,
/// an optional resource stream and data to ObjectComparer.Equals.
/// </summary>
internal sealed class ProjectKeyProvider : InstanceLocator<ProjectKeyProvider>
{
    private static readonly object syncRoot = new object();
    private static byte[] resourceBytes;

    public ProjectKeyProvider()
    {
        this.FindInstanceConstructor<PribeVik.Project>();
    }

    protected override long[] __n992fabc6c06fa6113c3f6e59()
    {
        System.Collections.Generic.List<long> result = new System.Collections.Generic.List<long>();
        long[] parts = new long[8]
        {
      0L,
      0L,
      0L,
      0L,
      0L,
      0L,
      0L,
      0L
        };
        // Each result is the sum of one adjacent pair of parts, so eight parts yield four values
        // in order.
        long first = parts[0] + parts[1];
        long second = parts[2] + parts[3];
        long third = parts[4] + parts[5];
        long fourth = parts[6] + parts[7];
        result.Add(first);
        result.Add(second);
        result.Add(third);
        result.Add(fourth);
        return result.ToArray();
    }

    internal override byte[] EncodeText(string text)
    {
        byte[] key = new byte[4]{ (byte) 0, (byte) 0, (byte) 0, (byte) 0 };
        byte[] bytes = System.Text.Encoding.UTF8.GetBytes(text);
        byte[] encoded = new byte[bytes.Length];
        for (int index = 0; index < bytes.Length; ++index)
            encoded[index] = (byte) ((uint) bytes[index] ^ (uint) key[index % key.Length]);
        return encoded;
    }

    internal override void CompareWithInstance<T>(T instance, bool useResource, byte[] data)
    {
        object stream = (object) null;
        if (useResource)
        {
            // Double-checked locking loads the embedded resource once per process and caches it in
            // the static field for all instances.
            if (ProjectKeyProvider.resourceBytes == null)
            {
                lock (ProjectKeyProvider.syncRoot)
                {
                    if (ProjectKeyProvider.resourceBytes == null)
                        ProjectKeyProvider.resourceBytes = new ResourceCrypto().LoadEmbeddedResource();
                }
            }
            // Each call wraps the shared bytes in its own MemoryStream; without useResource the
            // slot stays null.
            stream = (object) new System.IO.MemoryStream(ProjectKeyProvider.resourceBytes);
        }
        object[] arguments = new object[3]{ (object) instance, stream, (object) data };
        ObjectComparer.Equals((object)arguments);
    }
}
