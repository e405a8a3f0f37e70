/*
 * Turns resource entries into one byte array and back. WriteResource writes each entry as a
 * signature, a 16-bit id, a Pascal string name and length-prefixed data, and ReadResource reads
 * the same fields in the same order. Entries are concatenated without a count. Serialize wraps a
 * single entry in a one-element array and goes through SerializeAll.
 */
using System;
using System.Collections.Generic;
using System.IO;

/// <summary>
/// Serializes resource entries to and from byte arrays.
/// </summary>
internal static class EntryCodec
{
    internal static byte[] SerializeAll(IEnumerable<PsdResource> resources)
    {
        if (resources == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923762793));
        }

        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                // An empty sequence yields an empty array.
                foreach (PsdResource resource in resources)
                {
                    WriteResource(writer, resource);
                }

                return stream.ToArray();
            }
        }
    }

    internal static byte[] Serialize(PsdResource resource)
    {
        if (resource == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923762788));
        }

        PsdResource[] resources = new PsdResource[1];
        resources[0] = resource;
        return SerializeAll(resources);
    }

    internal static List<PsdResource> DeserializeAll(byte[] data)
    {
        if (data == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923762847));
        }

        using (MemoryStream stream = new MemoryStream(data))
        {
            using (BinaryReader reader = new BinaryReader(stream))
            {
                return ReadAllResources(reader);
            }
        }
    }

    private static void WriteResource(BinaryWriter writer, PsdResource resource)
    {
        BinaryIO.WriteSignature(writer);
        BinaryIO.WriteInt16(writer, resource.ResourceId());
        BinaryIO.WritePascalString(writer, resource.ResourceName());
        BinaryIO.WriteLengthPrefixedBytes(writer, resource.ResourceData());
    }

    private static List<PsdResource> ReadAllResources(BinaryReader reader)
    {
        List<PsdResource> resources = new List<PsdResource>();
        // Reading stops only when the position reaches the stream length. An empty array gives an
        // empty list, and every byte must belong to some entry.
        while (reader.BaseStream.Position < reader.BaseStream.Length)
        {
            resources.Add(ReadResource(reader));
        }

        return resources;
    }

    private static PsdResource ReadResource(BinaryReader reader)
    {
        // The signature is consumed before the fields, and BinaryIO decides what a mismatch does.
        BinaryIO.ReadSignature(reader);
        return new PsdResource(BinaryIO.ReadInt16(reader), BinaryIO.ReadPascalString(reader), BinaryIO.ReadLengthPrefixedBytes(reader));
    }
}
