using System;
using System.Collections;
using System.Globalization;
using System.IO;

/// <summary>
/// Secret key rings keyed by master public key id; keyRingOrder keeps insertion order for WriteTo.
/// </summary>
internal sealed class KeyRingCollection
{
	private readonly IDictionary keyRings;
	private readonly IList keyRingOrder;

	private KeyRingCollection(
		IDictionary	keys,
		IList       keyOrder)
	{
		this.keyRings = keys;
		this.keyRingOrder = keyOrder;
	}

	public KeyRingCollection(
		IEnumerable	collection)
	{
		keyRings = EnvironmentHelpers.NewHashtable();
		keyRingOrder = EnvironmentHelpers.NewList();

		// An element that is not a KeyRing throws NestedException; a repeated master key id makes
		// Hashtable.Add throw ArgumentException.
		foreach (object o in collection)
		{
			if (!(o is KeyRing key))
			{
				throw new NestedException(o.GetType().FullName + " found where PgpSecretKeyRing expected");
			}

			long id = key.GetMasterPublicKey().GetKeyId();
			keyRings.Add(id, key);
			keyRingOrder.Add(id);
		}
	}

	public int GetKeyIdCount()
	{
		return keyRingOrder.Count;
	}

	/// <summary>Return the number of key rings in this collection.</summary>
	public int GetKeyRingCount()
	{
		return keyRingOrder.Count;
	}

	/// <summary>Allow enumeration of the secret key rings.</summary>
	/// <returns>An <see cref="IEnumerable"/> of <see cref="KeyRing"/> objects.</returns>
	public IEnumerable GetKeyRings()
	{
		// Hashtable value order is unspecified, so this order may differ from the order WriteTo
		// uses.
		return new EnumerableWrapper(keyRings.Values);
	}

	public IEnumerable FindKeyRingsByUserId(string userId)
	{
		return FindKeyRingsMatching(userId, false, false);
	}

	public IEnumerable FindKeyRingsContaining(string userId, bool matchPartial)
	{
		return FindKeyRingsMatching(userId, matchPartial, false);
	}

	/// <summary>
	/// A ring is added once per matching user id, so it can appear more than once in the result.
	/// </summary>
	public IEnumerable FindKeyRingsMatching(string userId, bool matchPartial, bool ignoreCase)
	{
		IList e = EnvironmentHelpers.NewList();

		// With ignoreCase both sides are lowercased in the invariant culture before comparing.
		if (ignoreCase)
			userId = userId.ToLower(CultureInfo.InvariantCulture);

		foreach (KeyRing key in GetKeyRings())
		{
			foreach (string keyUserId in key.GetMasterKey().GetUserIds())
			{
				string uid = keyUserId;

				if (ignoreCase)
					uid = uid.ToLower(CultureInfo.InvariantCulture);

				if (matchPartial)
				{
					if (uid.IndexOf(userId) > -1)
						e.Add(key);
				}
				else
				{
					if (uid.Equals(userId))
						e.Add(key);
				}
			}
		}

		return new EnumerableWrapper(e);
	}

	public Key2 FindKeyByKeyId(long keyId)
	{
		// Returns the first match in GetKeyRings order, or null when no ring holds the id.
		foreach (KeyRing key in GetKeyRings())
		{
			Key2 pgpPrivateKey = key.FindKey(keyId);
			if (pgpPrivateKey != null)
				return pgpPrivateKey;
		}

		return null;
	}

	/// <summary>
	/// Return the <see cref="KeyRing"/> for the associated key Id.
	/// </summary>
	/// <param name="keyId">The key Id to be associated with the sub key, and a member of the ring..</param>
	/// <returns>A <see cref="KeyRing"/> for the key associated with the ID.</returns>
	public KeyRing GetKeyRingByKeyId(long keyId)
	{
		long keyIdToFind = keyId;
		// A direct hit on a master key id comes first; otherwise every ring is searched for a key
		// with this id.
		if (keyRings.Contains(keyIdToFind))
			return (KeyRing)keyRings[keyIdToFind];

		foreach (KeyRing key in GetKeyRings())
		{
			Key2 pgpPrivateKey = key.FindKey(keyId);
			if (pgpPrivateKey != null)
				return key;
		}

		return null;
	}

	/// <summary>Returns whether or not a private key exists in this collection.</summary>
	/// <param name="keyId">The Id of the private key to search for.</param>
	/// <returns>Whether or not the private key exists.</returns>
	public bool ContainsKeyId(long keyId)
	{
		return FindKeyByKeyId(keyId) != null;
	}

	/// <summary>Return a copy of the encoded collection.</summary>
	/// <returns>A copy of the encoded key rings.</returns>
	public byte[] GetEncoded()
	{
		MemoryStream bOut = new MemoryStream();
		WriteTo(bOut);
		return bOut.ToArray();
	}

	public void WriteTo(Stream outStream)
	{
		ByteWriter bcpgOut = ByteWriter.Create(outStream);

		// Rings are written in the order they were added.
		foreach (long key in keyRingOrder)
		{
			KeyRing pgpSecretKey = (KeyRing)keyRings[key];
			pgpSecretKey.WriteTo(bcpgOut);
		}
	}

	/// <summary>Return a new collection with the key ring passed in added.</summary>
	/// <param name="collection">The original key ring collection.</param>
	/// <param name="keyRing">The key ring to be inserted.</param>
	/// <returns>A new <see cref="KeyRingCollection"/>.</returns>
	public static KeyRingCollection AddKeyRing(KeyRingCollection collection, KeyRing keyRing)
	{
		long keyId = keyRing.GetMasterPublicKey().GetKeyId();
		if (collection.keyRings.Contains(keyId))
		{
			throw new ArgumentException("Collection already contains a key with a keyId for the passed in ring.");
		}

		// Both structures are copied, so the original collection is never changed.
		IDictionary newKeys = EnvironmentHelpers.HashtableFromDictionary(collection.keyRings);
		IList newOrder = EnvironmentHelpers.ListFromCollection(collection.keyRingOrder);

		newKeys[keyId] = keyRing;
		newOrder.Add(keyId);

		return new KeyRingCollection(newKeys, newOrder);
	}

	/// <summary>Return a new collection with the key ring passed in removed.</summary>
	/// <param name="collection">The original key ring collection.</param>
	/// <param name="keyRing">The key ring to be removed.</param>
	/// <returns>A new <see cref="KeyRingCollection"/>.</returns>
	public static KeyRingCollection RemoveKeyRing(KeyRingCollection collection, KeyRing keyRing)
	{
		// Throws ArgumentException when no ring with this master key id is present.
		long keyId = keyRing.GetMasterPublicKey().GetKeyId();
		if (!collection.keyRings.Contains(keyId))
		{
			throw new ArgumentException("Collection does not contain a key with a keyId for the passed in ring.");
		}

		IDictionary newKeys = EnvironmentHelpers.HashtableFromDictionary(collection.keyRings);
		IList newOrder = EnvironmentHelpers.ListFromCollection(collection.keyRingOrder);

		newKeys.Remove(keyId);
		newOrder.Remove(keyId);

		return new KeyRingCollection(newKeys, newOrder);
	}
}
