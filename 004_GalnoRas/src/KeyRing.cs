/*
 * Reads a secret key ring from a packet stream into two lists: secret key entries, with the master
 * key first, and bundles of public subkeys. It writes them back in that same order. The static
 * methods build new rings from an existing one, and each result shares the source ring's public
 * subkey list through the private constructor. Parsing follows a fixed order: a key packet, any
 * Experimental2 packets (skipped), a trust object, then signature lists.
 */
using System.Collections;

using System;

internal sealed class KeyRing : SignatureBlockReader
{
	private readonly IList entries;
	private readonly IList keyRings;
	/// <summary>
	/// Stores both lists as given, without copying them, so rings built by the static methods share
	/// the list objects they were handed.
	/// </summary>
	private KeyRing(IList entries, IList keyRings)
	{
		this.entries = entries;
		this.keyRings = keyRings;
	}
	public KeyRing(System.IO.Stream inputStream)
	{
		entries = EnvironmentHelpers.NewList();
		keyRings = EnvironmentHelpers.NewList();
		ByteReader bundle = ByteReader.Wrap(inputStream);
		PacketTag tag = bundle.NextPacketTag();
		int id;
		// The ring must open with a secret key or secret subkey packet. Any other tag throws with
		// the tag in hex, so a tag value of 6 yields the message ending "0x6".
		if (tag != PacketTag.SecretKey && tag != PacketTag.SecretSubkey)
		{
			string ex1 = "secret key ring doesn't start with secret key tag: tag 0x";
			id = (int)tag;
			throw new System.IO.IOException(ex1 + id.ToString("X"));
		}

		EncryptionHeader secretKey = (EncryptionHeader)bundle.ReadPacket();

		while (bundle.NextPacketTag() == PacketTag.Experimental2)
		{
			bundle.ReadPacket();
		}

		ByteArrayContent trust = ReadSignatureObject(bundle);
		IList keySignatures = ReadSignatureList(bundle);
		IList ids, idTrusts, idSignatures;
		ReadSignatureLists(bundle, out ids, out idTrusts, out idSignatures);
		// The master entry is added before any subkey, which is why GetMasterKey and
		// GetMasterPublicKey can read index 0.
		entries.Add(new Key2(secretKey, new KeyBundle(secretKey.GetCipher(), trust, keySignatures, ids, idTrusts, idSignatures)));

		// The loop ends at the first packet that is neither kind of subkey and leaves that packet
		// unread in the stream.
		while (bundle.NextPacketTag() == PacketTag.SecretSubkey || bundle.NextPacketTag() == PacketTag.PublicSubkey)
		{
			if (bundle.NextPacketTag() == PacketTag.SecretSubkey)
			{
				StyleApplier subKey = (StyleApplier)bundle.ReadPacket();
				while (bundle.NextPacketTag() == PacketTag.Experimental2)
				{
					bundle.ReadPacket();
				}
				ByteArrayContent subTrust = ReadSignatureObject(bundle);
				IList subSignatures = ReadSignatureList(bundle);
				entries.Add(new Key2((EncryptionHeader)subKey, new KeyBundle(subKey.GetCipher(), subTrust, subSignatures)));
			}
			else
			{
				// Public subkeys have no Experimental2 skip step and go into keyRings rather than
				// entries.
				ValueRegistration publicSubKey = (ValueRegistration)bundle.ReadPacket();
				ByteArrayContent publicTrust = ReadSignatureObject(bundle);
				IList publicSignatures = ReadSignatureList(bundle);
				keyRings.Add(new KeyBundle((PublicKeyPacket)publicSubKey, publicTrust, publicSignatures));
			}
		}
	}
	public KeyBundle GetMasterPublicKey()
	{
		return ((Key2)entries[0]).GetPublicKey();
	}
	public Key2 GetMasterKey()
	{
		return (Key2)entries[0];
	}
	public IEnumerable SecretKeys()
	{
		return new EnumerableWrapper(entries);
	}
	public Key2 FindKey(long keyId)
	{
		foreach (Key2 key in entries)
		{
			if (keyId == key.GetKeyId())
			{
				return key;
			}
		}
		return null;
	}
	public IEnumerable TrustPackets()
	{
		return new EnumerableWrapper(keyRings);
	}
	public byte[] GetEncoded()
	{
		System.IO.MemoryStream buffer = new System.IO.MemoryStream();
		WriteTo(buffer);
		return buffer.ToArray();
	}
	public void WriteTo(System.IO.Stream outStream)
	{
		if (outStream == null)
		{
			throw new System.ArgumentNullException("outStr");
		}

		// Always write the entries
		foreach (Key2 entry in entries)
		{
			entry.Encode(outStream);
		}

		// Always write the key rings
		foreach (KeyBundle keyRing in keyRings)
		{
			keyRing.Encode(outStream);
		}
	}
	/// <summary>
	/// Builds a new entry list in the same order, swapping each entry's public key for the one
	/// found in publicKeyRing under the same key id.
	/// </summary>
	public static KeyRing ResolveKeys(KeyRing ropoPackage, PublicKeyRing publicKeyRing)
	{
		IList packets = EnvironmentHelpers.NewListWithCapacity(ropoPackage.entries.Count);

		foreach (Key2 key in ropoPackage.entries)
		{
			KeyBundle publicKey = publicKeyRing.GetKeyById(key.GetKeyId());
			packets.Add(Key2.ReplacePublicKey(key, publicKey));
		}

		return new KeyRing(packets, ropoPackage.keyRings);
	}
	/// <summary>
	/// Re-encrypts every secret key from the old pass phrase to the new one, using the given
	/// encryption kind and random source.
	/// </summary>
	public static KeyRing Encrypt(KeyRing ropoPackage, char[] oldPassPhrase, char[] newPassPhrase, EncryptionKind encryptionKind, RandomSource2 random)
	{
		IList packets = EnvironmentHelpers.NewListWithCapacity(ropoPackage.entries.Count);

		foreach (Key2 key in ropoPackage.SecretKeys())
		{
			packets.Add(Key2.CopyWithNewPassword(key, oldPassPhrase, newPassPhrase, encryptionKind, random));
		}

		return new KeyRing(packets, ropoPackage.keyRings);
	}
	public static KeyRing AddKey(KeyRing ropoPackage, Key2 secretKey)
	{
		IList packets = EnvironmentHelpers.ListFromCollection(ropoPackage.entries);

		bool found = false;
		bool master = false;

		// A matching key id is replaced in place. While scanning, the loop also records whether
		// any existing entry is a master key.
		for (int i = 0; i != packets.Count; i++)
		{
			Key2 pgpSecretKeyRing = (Key2)packets[i];
			if (pgpSecretKeyRing.GetKeyId() == secretKey.GetKeyId())
			{
				found = true;
				packets[i] = secretKey;
			}

			if (pgpSecretKeyRing.IsMasterKey())
			{
				master = true;
			}
		}

		// A new master key goes to the front so that index 0 still holds the master. A new subkey
		// is appended. A second master key throws.
		if (!found)
		{
			if (secretKey.IsMasterKey())
			{
				if (master)
				{
					throw new System.ArgumentException("cannot add a master key to a ring that already has one");
				}

				packets.Insert(0, secretKey);
			}
			else
			{
				packets.Add(secretKey);
			}
		}

		return new KeyRing(packets, ropoPackage.keyRings);
	}
	public static KeyRing RemoveKey(KeyRing ropoPackage, Key2 secretKey)
	{
		IList packets = EnvironmentHelpers.ListFromCollection(ropoPackage.entries);
		bool found = false;

		for (int i = 0; i < packets.Count; i++)
		{
			Key2 pgpSecretKeyRing = (Key2)packets[i];
			if (pgpSecretKeyRing.GetKeyId() == secretKey.GetKeyId())
			{
				found = true;
				packets.RemoveAt(i);
			}
		}

		// Returns null when no entry had the given key id.
		return found ? new KeyRing(packets, ropoPackage.keyRings) : null;
	}
}
