/*
 * Reads named data blocks through an invoker and target taken from ResourceLoader5, calling
 * methods by fixed name strings. The stream is created, an offset looked up and bytes read all
 * through that invoker. ReadAsset reads a 4-byte little-endian length at the name's offset, then
 * that many bytes after it.
 */
using System;
using System.IO;

internal sealed class ResourceLoader4
{
    [ThreadStatic]
    private static Stream assetStream;

    private static Stream CreateStream()
    {
        return (Stream)ResourceLoader5.GetInvoker().InvokeFunction(ResourceLoader5.GetTarget(), "6D'mAR@'HM", null);
    }

    public static void ReadBlock(string name, byte[] buffer, int offset, int count)
    {
        if (assetStream == null)
        {
            assetStream = CreateStream();
        }

        ReadAt(GetOffset(name), buffer, offset, count);
    }

    public static byte[] ReadAsset(string name)
    {
        if (assetStream == null)
        {
            assetStream = CreateStream();
        }

        long position = GetOffset(name);

        byte[] header = new byte[4];

        ReadAt(position, header, 0, 4);

        // Header bytes 10 00 00 00 give a length of 16, so 16 bytes are read starting at position
        // + 4.
        int length = LittleEndianConverter.ReadInt32(header, 0);

        System.Array.Clear(header, 0, header.Length);

        byte[] container = new byte[length];

        ReadAt(position + 4, container, 0, length);

        return container;
    }

    private static void ReadAt(long position, byte[] array, int offset, int count)
    {
        object[] values = new object[] { position, array, offset, count };

        Invoker invoker = ResourceLoader5.GetInvoker();
        Stream stream = ResourceLoader5.GetTarget();
        string methodName = "lCX]?R@'HD";
        object[] args = values;
        invoker.InvokeAction(stream, methodName, args);
    }

    private static long GetOffset(string name)
    {
        object[] values = new object[] { name };

        return (long)ResourceLoader5.GetInvoker().InvokeFunction(ResourceLoader5.GetTarget(), "\".u3WR@'I)", values);
    }
}
