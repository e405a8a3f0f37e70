/// <summary>
/// Builds and drives a stack of per-level states. Create makes one EncryptedDocument2 per level and
/// one fewer signature slot. AdvanceIndex moves past full levels. AppendLevel pairs each stored
/// signature with the next level's bafu() value, then feeds the message into a block taken from the
/// last level. VerifyChain walks a bundle's links from a starting key down to the message. Finish
/// and AppendLevel call AdvanceIndex while already holding the source's lock, so the same lock is
/// re-entered.
/// </summary>
internal static class ChainBuilder
{
	public static ChunkedSource Create(kkn parameters)
	{
		int level;
		OwnerRef3 layer;
		long capacity;
		EncryptedDocument2[] states = new EncryptedDocument2[parameters.cjno()];
		byte[] empty;
		EncryptedKeyInfo[] signatures = new EncryptedKeyInfo[parameters.cjno() - 1];
		// The seed length comes from the first level's cqgj().bkep(), and the key is always 16
		// bytes; only level 0 receives them.
		byte[] seed = RandomSource3.ceme(parameters.cshl(), parameters.cjno(0).cqgj().bkep());
		byte[] key = RandomSource3.ceme(parameters.cshl(), 16);
		empty = new byte[0];
		capacity = 1L;
		for (level = 0; level < states.Length; level++)
		{
			layer = parameters.cjno(level);
			// Level 0 starts at 0 with the key and seed, while higher levels start at -1 with
			// empty arrays and the true flag.
			if (level == 0)
			{
				states[level] = new EncryptedDocument2(layer.cqgj(), layer.cqgk(), 0, key, 1 << layer.cqgj().bken(), seed, false);
			}
			else
			{
				states[level] = new EncryptedDocument2(layer.cqgj(), layer.cqgk(), -1, empty, 1 << layer.cqgj().bken(), empty, true);
			}
			// Capacity is the product of 2^bken over all levels; for example, bken values 10 and
			// 10 give 2^20 = 1048576.
			capacity <<= layer.cqgj().bken();
		}
		// If the shifts push the single set bit out of the long, capacity ends as 0 and is
		// replaced with long.MaxValue.
		if (capacity == 0L)
		{
			capacity = long.MaxValue;
		}
		return new ChunkedSource(parameters.cjno(), new System.Collections.Generic.List<EncryptedDocument2>(states), new System.Collections.Generic.List<EncryptedKeyInfo>(signatures), 0L, capacity);
	}

	public static void Finish(ChunkedSource source)
	{
		lock (source)
		{
			AdvanceIndex(source);
			source.douj();
			source.doun()[source.doug() - 1].bafl();
		}
	}

	public static void AdvanceIndex(ChunkedSource source)
	{
		lock (source)
		{
			if (source.douh() >= source.doul())
			{
				throw new System.Exception(StringTable2.Lookup(-2077812318) + (source.douk() ? StringTable2.Lookup(-2077812268) : string.Empty) + StringTable2.Lookup(-2077812281));
			}
			int index;
			int count = source.doug();
			index = count;
			System.Collections.Generic.IList<EncryptedDocument2> states = source.doun();
			// Walks down from the top level while that level's bafk() equals 2^bken. If this
			// reaches index 0, every level is full and it throws.
			while (states[index - 1].bafk() == 1 << states[index - 1].bafo().bken())
			{
				if ((index = index - 1) == 0)
				{
					throw new System.Exception(StringTable2.Lookup(-2077812318) + (source.douk() ? StringTable2.Lookup(-2077812268) : string.Empty) + StringTable2.Lookup(-2077812245));
				}
			}
			// doug is called once with each index from the first non-full level up to count - 1.
			while (index < count)
			{
				source.doug(index++);
			}
		}
	}

	public static ItemBundle AppendLevel(ChunkedSource source, byte[] message)
	{
		int i;
		// count is read before the lock is taken, and it sizes the pairs and picks the last level.
		int count = source.doug();
		EntryPair[] pairs;
		KeyBlock2 block;
		System.Collections.Generic.IList<EncryptedDocument2> states;
		System.Collections.Generic.IList<EncryptedKeyInfo> signatures;
		EncryptedDocument2 last;
		lock (source)
		{
			AdvanceIndex(source);
			states = source.doun();
			signatures = source.douo();
			last = source.doun()[count - 1];
			i = 0;
			pairs = new EntryPair[count - 1];
			for (; i < count - 1; i++)
			{
				pairs[i] = new EntryPair(signatures[i], states[i + 1].bafu());
			}
			source.douj();
		}
		// The block is built and fed outside the lock, from values gathered while the lock was
		// held.
		block = last.apta().fbhp(pairs);
		block.yra(message, 0, message.Length);
		return CreateLevel(count, block);
	}

	public static ItemBundle CreateLevel(int count, KeyBlock2 block)
	{
		return new ItemBundle(count - 1, block.fbhw(), ubj.ejiz(block));
	}

	public static bool VerifyChain(SignedKey key, ItemBundle bundle, byte[] message)
	{
		int size = bundle.Size();
		// The key must have exactly one more element than the bundle has entries; for example, 2
		// entries need Length() 3.
		if (size + 1 != key.Length())
		{
			return false;
		}
		EncryptedKeyInfo[] signatures = new EncryptedKeyInfo[size + 1];
		ValueRecord3[] keys = new ValueRecord3[size];
		for (int i = 0; i < size; i++)
		{
			signatures[i] = bundle.GetEntriesInternal()[i].aksb();
			keys[i] = bundle.GetEntriesInternal()[i].aksa();
		}
		signatures[size] = bundle.GetTrailer();
		ValueRecord3 signer = key.Signer();
		// Each entry's key is checked under the current signer and then becomes the next signer,
		// so the first failing link returns false.
		for (int j = 0; j < size; j++)
		{
			EncryptedKeyInfo signature = signatures[j];
			byte[] encoded = keys[j].dzic();
			if (!ubj.ejiz(signer, signature, encoded))
			{
				return false;
			}
			try
			{
				signer = keys[j];
			}
			catch (System.Exception ex)
			{
				throw new System.Exception(ex.Message, ex);
			}
		}
		// The trailer signature must verify the message under the last key reached.
		return ubj.ejiz(signer, signatures[size], message);
	}
}
