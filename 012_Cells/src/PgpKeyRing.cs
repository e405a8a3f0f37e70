/*
 * Reads a key ring from a packet stream: a primary key with its trust, signatures and user
 * identities, then any number of subkeys, stored in order as Payload2 entries. Lookups match on
 * byjn(). WriteTo serialises entries in list order. AddOrReplaceKey and RemoveKey return a new
 * ring built from StreamUtil.CopyToList of the keys instead of reassigning the given ring's list.
 */
using System;
using System.Collections;
using System.IO;

internal sealed class PgpKeyRing : UserIdentityReader
{
	private readonly IList keys;

	/// <summary>
	/// Uses the list exactly as given, with no checks on its contents or order.
	/// </summary>
	internal PgpKeyRing(IList keys)
	{
		this.keys = keys;
	}

	public PgpKeyRing(Stream inStr)
	{
		keys = StreamUtil.CreateArrayList();
		PacketReader2 reader = PacketReader2.pft(inStr);
		PacketTag tag = reader.pfx();
		// Only a PublicKey or PublicSubkey tag may start the stream. Any other tag throws
		// IOException with the tag's number appended.
		switch (tag)
		{
		default:
			throw new IOException(StringPool.Lookup(-188289161) + ((int)tag).ToString(StringPool.Lookup(-187706924)));
		case PacketTag.PublicKey:
		case PacketTag.PublicSubkey:
		{
			ValueKind12 primaryKey = ReadPrimaryKey(reader);
			Extension trust = UserIdentityReader.GetTrustPacket(reader);
			IList signatures = UserIdentityReader.ReadSignatureList(reader);
			UserIdentityReader.ReadUserIdentities(reader, out var userIDs, out var userAttributes, out var ownerTrustList);
			keys.Add(new Payload2(primaryKey, trust, signatures, userIDs, userAttributes, ownerTrustList));
			// Subkeys are read one by one until the next tag is not PublicSubkey.
			while (reader.pfx() == PacketTag.PublicSubkey)
			{
				keys.Add(ReadSubkey(reader));
			}
			break;
		}
		}
	}

	/// <summary>
	/// Index 0 holds the primary key, because the stream constructor adds it first and
	/// AddOrReplaceKey inserts a new master at the front.
	/// </summary>
	public Payload2 GetPrimaryKey()
	{
		return (Payload2)keys[0];
	}

	/// <summary>
	/// Returns the first entry whose byjn() matches, or null when none does.
	/// </summary>
	public Payload2 FindKeyById(long keyID)
	{
		foreach (Payload2 item in keys)
		{
			if (keyID == item.byjn())
			{
				return item;
			}
		}
		return null;
	}

	public IEnumerable GetPackets()
	{
		return new EnumerableWrapper2(keys);
	}

	public byte[] ToByteArray()
	{
		MemoryStream memoryStream = new MemoryStream();
		WriteTo(memoryStream);
		return memoryStream.ToArray();
	}

	public void WriteTo(Stream outStr)
	{
		if (outStr == null)
		{
			throw new ArgumentNullException(StringPool.Lookup(-188289225));
		}
		IEnumerator enumerator = keys.GetEnumerator();
		try
		{
			while (enumerator.MoveNext())
			{
				((Payload2)enumerator.Current).byjh(outStr);
			}
		}
		finally
		{
			if (enumerator is IDisposable disposable)
			{
				disposable.Dispose();
			}
		}
	}

	public static PgpKeyRing AddOrReplaceKey(PgpKeyRing keyRing, Payload2 key)
	{
		IList list = StreamUtil.CopyToList(keyRing.keys);
		bool found = false;
		bool hasMaster = false;
		// Every entry with the same byjn() is replaced in place, and the whole list is still
		// scanned for an existing byjq() entry.
		for (int i = 0; i != list.Count; i++)
		{
			Payload2 current = (Payload2)list[i];
			if (current.byjn() == key.byjn())
			{
				found = true;
				list[i] = key;
			}
			if (current.byjq())
			{
				hasMaster = true;
			}
		}
		// With no match, a byjq() key goes to the front unless the list already has one, in which
		// case ArgumentException is thrown. Other keys are appended.
		if (!found)
		{
			if (key.byjq())
			{
				if (hasMaster)
				{
					throw new ArgumentException(StringPool.Lookup(-188289224));
				}
				list.Insert(0, key);
			}
			else
			{
				list.Add(key);
			}
		}
		return new PgpKeyRing(list);
	}

	public static PgpKeyRing RemoveKey(PgpKeyRing keyRing, Payload2 key)
	{
		IList list = StreamUtil.CopyToList(keyRing.keys);
		bool found = false;
		for (int i = 0; i < list.Count; i++)
		{
			if (((Payload2)list[i]).byjn() == key.byjn())
			{
				found = true;
				list.RemoveAt(i);
			}
		}
		// Returns null rather than an unchanged ring when no entry matched.
		if (!found)
		{
			return null;
		}
		return new PgpKeyRing(list);
	}

	/// <summary>
	/// Reads one packet and throws IOException naming it unless it is a ValueKind12.
	/// </summary>
	internal static ValueKind12 ReadPrimaryKey(PacketReader2 reader)
	{
		ContainerItem packet = reader.pfy();
		if (!(packet is ValueKind12 key))
		{
			throw new IOException(StringPool.Lookup(-188311970) + packet);
		}
		return key;
	}

	/// <summary>
	/// A subkey entry carries only its key, trust packet and signatures, with no user identities.
	/// </summary>
	internal static Payload2 ReadSubkey(PacketReader2 reader)
	{
		ValueKind12 key = ReadPrimaryKey(reader);
		Extension trust = UserIdentityReader.GetTrustPacket(reader);
		return new Payload2(key, trust, UserIdentityReader.ReadSignatureList(reader));
	}
}
