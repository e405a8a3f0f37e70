/*
 * Holds OpenPGP key bundles in order, master first. The stream constructor reads a public key
 * packet with the data, signatures and user ID lists that follow it. It then builds one bundle for
 * each following public subkey packet. AddKey and RemoveKey return new rings, and Encode writes
 * each bundle in list order.
 */
using System;
using System.Collections;
using System.IO;

/// <summary>
/// OpenPGP public key ring: a master public key with its subkeys.
/// </summary>
internal sealed class PublicKeyRing : SignatureBlockReader
{
    private readonly IList keys;

    /// <summary>
    /// Keeps the list passed in, not a copy.
    /// </summary>
    internal PublicKeyRing(IList keys)
    {
        this.keys = keys;
    }

    /// <summary>
    /// Any first tag other than public key or public subkey throws IOException showing the tag in
    /// hex. Only the first bundle gets user ID lists, and reading stops at the first tag that is
    /// not a public subkey.
    /// </summary>
    public PublicKeyRing(Stream input)
    {
        this.keys = EnvironmentHelpers.NewList();
        ByteReader reader = ByteReader.ayhu(input);
        PacketTag tag = reader.ayhy();
        if (tag != PacketTag.PublicKeyPacket && tag != PacketTag.PublicSubkeyPacket)
        {
            throw new IOException("public key ring doesn't start with public key tag: tag 0x" + ((int)tag).ToString("X"));
        }
        PublicKeyPacket publicKey = (PublicKeyPacket)reader.ayhz();
        ByteArrayContent keyData = ReadSignatureObject(reader);
        IList keySignatures = ReadSignatureList(reader);
        IList ids, idData, idSignatures;
        ReadSignatureLists(reader, out ids, out idData, out idSignatures);
        this.keys.Add(new KeyBundle(publicKey, keyData, keySignatures, ids, idData, idSignatures));
        while (reader.ayhy() == PacketTag.PublicSubkeyPacket)
        {
            this.keys.Add(ReadKey(reader));
        }
    }

    /// <summary>
    /// Index 0 is where the constructor puts the first bundle and where AddKey puts a new key whose
    /// agrg() is true.
    /// </summary>
    public KeyBundle GetPrimaryKey()
    {
        return (KeyBundle)this.keys[0];
    }

    /// <summary>
    /// Returns the first bundle whose agrd() matches, or null when none does.
    /// </summary>
    public KeyBundle GetKeyById(long keyId)
    {
        foreach (KeyBundle key in this.keys)
        {
            if (keyId == key.agrd())
            {
                return key;
            }
        }
        return null;
    }

    public IEnumerable GetKeys()
    {
        return new EnumerableWrapper(this.keys);
    }

    public byte[] GetEncoded()
    {
        MemoryStream stream = new MemoryStream();
        this.Encode(stream);
        return stream.ToArray();
    }

    public void Encode(Stream outStr)
    {
        if (outStr == null)
        {
            throw new ArgumentNullException("outStr");
        }
        foreach (KeyBundle key in this.keys)
        {
            key.agqx(outStr);
        }
    }

    /// <summary>
    /// Every bundle with key's agrd() is replaced in place. Otherwise, a key with agrg() true goes
    /// to index 0, or throws ArgumentException if an existing bundle already reports agrg(); other
    /// keys are appended.
    /// </summary>
    public static PublicKeyRing AddKey(PublicKeyRing ring, KeyBundle key)
    {
        IList list = EnvironmentHelpers.ListFromCollection(ring.keys);
        bool replaced = false;
        bool hasMaster = false;
        for (int i = 0; i != list.Count; i++)
        {
            KeyBundle current = (KeyBundle)list[i];
            if (current.agrd() == key.agrd())
            {
                replaced = true;
                list[i] = key;
            }
            if (current.agrg())
            {
                hasMaster = true;
            }
        }
        if (!replaced)
        {
            if (key.agrg())
            {
                if (hasMaster)
                {
                    throw new ArgumentException("cannot add a master key to a ring that already has one");
                }
                list.Insert(0, key);
            }
            else
            {
                list.Add(key);
            }
        }
        return new PublicKeyRing(list);
    }

    /// <summary>
    /// Returns null, not an unchanged ring, when no bundle has key's agrd().
    /// </summary>
    public static PublicKeyRing RemoveKey(PublicKeyRing ring, KeyBundle key)
    {
        IList list = EnvironmentHelpers.ListFromCollection(ring.keys);
        bool found = false;
        for (int i = 0; i < list.Count; i++)
        {
            KeyBundle current = (KeyBundle)list[i];
            if (current.agrd() == key.agrd())
            {
                found = true;
                list.RemoveAt(i);
            }
        }
        if (!found)
        {
            return null;
        }
        return new PublicKeyRing(list);
    }

    /// <summary>
    /// Subkey bundles carry no user ID lists.
    /// </summary>
    internal static KeyBundle ReadKey(ByteReader reader)
    {
        PublicKeyPacket publicKey = (PublicKeyPacket)reader.ayhz();
        ByteArrayContent keyData = ReadSignatureObject(reader);
        IList keySignatures = ReadSignatureList(reader);
        return new KeyBundle(publicKey, keyData, keySignatures);
    }
}
