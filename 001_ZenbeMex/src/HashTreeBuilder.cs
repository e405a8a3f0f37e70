/// <summary>
/// Builds binary trees of node values with the cryptoContext's bjrx overloads and checks them back.
/// ComputeTreeNode folds 2^height consecutive leaves into one subtree root. ComputeLeafNodes picks
/// one leaf per tree from the message and returns its leaf value with the sibling subtree roots
/// along its path. ComputeRootHash climbs from those parts to each tree root and combines all roots
/// into one value. Leaf indices come from ExtractIndex or SplitIndices depending on useBitIndices,
/// so both sides must pass the same flag for the same leaves to be chosen.
/// </summary>
internal sealed class HashTreeBuilder
{
	private readonly CryptoContext cryptoContext;

	internal HashTreeBuilder(CryptoContext cryptoContext)
	{
		this.cryptoContext = cryptoContext;
	}

	internal byte[] ComputeTreeNode(byte[] secretSeed, uint startIndex, int height, byte[] publicSeed, HashAddress address)
	{
		// startIndex must be a multiple of 2^height, or null is returned: height 2 accepts 8 but
		// rejects 6, since 6 >> 2 << 2 is 4.
		if (startIndex >> height << height != startIndex)
		{
			return null;
		}
		// The stack holds finished subtree roots with their heights in Crc, and a new node is
		// merged while the top has the same height. With height 2 from index 0, leaves 0 and 1
		// merge at height 1, and leaf 2 waits. Leaf 3 then merges with leaf 2 and afterwards with
		// the first pair, leaving only the root.
		System.Collections.Generic.Stack<Payload> stack = new System.Collections.Generic.Stack<Payload>();
		HashAddress nodeAddress = new HashAddress(address);
		for (uint offset = 0u; offset < 1 << height; offset++)
		{
			nodeAddress.aehm(6u);
			nodeAddress.aehq(address.aeho());
			nodeAddress.aehn(0u);
			nodeAddress.aeho(startIndex + offset);
			byte[] array = new byte[this.cryptoContext.bjrk];
			this.cryptoContext.bjrx(publicSeed, secretSeed, nodeAddress, array, 0);
			nodeAddress.aehp(3u);
			byte[] bytes = this.cryptoContext.bjrx(publicSeed, nodeAddress, array);
			nodeAddress.aehn(1u);
			uint nodeHeight = 1u;
			uint nodeIndex = startIndex + offset;
			while (stack.Count > 0 && stack.Peek().Crc == nodeHeight)
			{
				// Parent index of a right child; the earlier sibling, popped from the stack, is
				// passed to bjrx first.
				nodeIndex = (nodeIndex - 1) / 2u;
				nodeAddress.aeho(nodeIndex);
				Payload payload = stack.Pop();
				this.cryptoContext.bjrx(publicSeed, nodeAddress, payload.Bytes, bytes, bytes);
				nodeAddress.aehn(++nodeHeight);
			}
			stack.Push(new Payload(bytes, nodeHeight));
		}
		return stack.Peek().Bytes;
	}

	internal RoundKeyPart[] ComputeLeafNodes(byte[] message, byte[] secretSeed, byte[] publicSeed, HashAddress address, bool useBitIndices)
	{
		HashAddress nodeAddress = new HashAddress(address);
		RoundKeyPart[] array = new RoundKeyPart[this.cryptoContext.bjrs];
		uint treeSize = this.cryptoContext.bjrv;
		uint[] indices = ((!useBitIndices) ? HashTreeBuilder.SplitIndices(message, this.cryptoContext.bjrr, this.cryptoContext.bjrs) : null);
		for (uint tree = 0u; tree < this.cryptoContext.bjrs; tree++)
		{
			// leaf is the position inside the current tree; the absolute index adds tree *
			// treeSize.
			uint leaf = (useBitIndices ? HashTreeBuilder.ExtractIndex(message, (int)tree, this.cryptoContext.bjrr) : indices[(int)tree]);
			nodeAddress.aehm(6u);
			nodeAddress.aehq(address.aeho());
			nodeAddress.aehn(0u);
			nodeAddress.aeho(tree * treeSize + leaf);
			byte[] leafBytes = new byte[this.cryptoContext.bjrk];
			this.cryptoContext.bjrx(publicSeed, secretSeed, nodeAddress, leafBytes, 0);
			nodeAddress.aehp(3u);
			// One sibling root per level, bjrr levels in all, matching the bjrr bits that make up
			// leaf.
			byte[][] authPath = new byte[this.cryptoContext.bjrr][];
			for (int i = 0; i < this.cryptoContext.bjrr; i++)
			{
				// Sibling on level i: for leaf 5, level 0 gives leaf 4, level 1 the subtree
				// starting at 3 << 1 = 6, and level 2 the subtree starting at 0, each built by
				// ComputeTreeNode at height i.
				uint index = (uint)((int)leaf >> i ^ 1);
				authPath[i] = this.ComputeTreeNode(secretSeed, tree * treeSize + (index << i), i, publicSeed, nodeAddress);
			}
			array[(int)tree] = new RoundKeyPart(leafBytes, authPath);
		}
		return array;
	}

	internal byte[] ComputeRootHash(RoundKeyPart[] parts, byte[] message, byte[] publicSeed, HashAddress address, bool useBitIndices)
	{
		byte[][] array = new byte[this.cryptoContext.bjrs][];
		uint treeSize = this.cryptoContext.bjrv;
		uint[] indices = ((!useBitIndices) ? HashTreeBuilder.SplitIndices(message, this.cryptoContext.bjrr, this.cryptoContext.bjrs) : null);
		for (uint tree = 0u; tree < this.cryptoContext.bjrs; tree++)
		{
			uint leaf = (useBitIndices ? HashTreeBuilder.ExtractIndex(message, (int)tree, this.cryptoContext.bjrr) : indices[(int)tree]);
			byte[] leafBytes = parts[(int)tree].epkw();
			// Unlike the other two methods, this one writes into the caller's address rather than
			// into a copy.
			address.aehn(0u);
			address.aeho(tree * treeSize + leaf);
			byte[] bytes = this.cryptoContext.bjrx(publicSeed, address, leafBytes);
			byte[][] authPath = parts[(int)tree].epkx();
			uint nodeIndex = tree * treeSize + leaf;
			for (int i = 0; i < this.cryptoContext.bjrr; i++)
			{
				address.aehn((uint)(i + 1));
				// Bit i of leaf equal to 0 means the current node is the left child, so it goes
				// first and the path value second; a 1 swaps them.
				if ((leaf >> i & 1) == 0)
				{
					nodeIndex /= 2u;
					address.aeho(nodeIndex);
					this.cryptoContext.bjrx(publicSeed, address, bytes, authPath[i], bytes);
				}
				else
				{
					nodeIndex = (nodeIndex - 1) / 2u;
					address.aeho(nodeIndex);
					this.cryptoContext.bjrx(publicSeed, address, authPath[i], bytes, bytes);
				}
			}
			array[(int)tree] = bytes;
		}
		HashAddress rootAddress = new HashAddress(address);
		rootAddress.aehm(4u);
		rootAddress.aehq(address.aeho());
		byte[] result = new byte[this.cryptoContext.bjrk];
		this.cryptoContext.bjrx(publicSeed, rootAddress, ByteUtil.bxfu(array), result);
		return result;
	}

	private static uint ExtractIndex(byte[] data, int position, int bitCount)
	{
		// Bits are taken least significant first within each byte: with bitCount 3 and position 2,
		// bits 6 and 7 of byte 0 become result bits 0 and 1, and bit 0 of byte 1 becomes bit 2.
		int bitPosition = position * bitCount;
		uint result = 0u;
		for (int i = 0; i < bitCount; i++)
		{
			result ^= (uint)((((data[bitPosition >> 3] >> (bitPosition & 7)) & 1) != 0) ? 1 : 0) << i;
			bitPosition++;
		}
		return result;
	}

	private static uint[] SplitIndices(byte[] data, int bitCount, int count)
	{
		int position = 0;
		int bitsAvailable = 0;
		BigNumber2 accumulator = BigNumber2.eufp;
		uint[] array = new uint[count];
		for (int i = 0; i < count; i++)
		{
			// Whole bytes are pulled until bitCount bits are buffered: with bitCount 12 the first
			// index uses two bytes and keeps 4 bits over, and the second uses one more byte and
			// leaves 0. Running past the end of data throws IndexOutOfRangeException.
			while (bitsAvailable < bitCount)
			{
				accumulator = accumulator.eugv(8).eugl(BigNumber2.eugn(data[position]));
				position++;
				bitsAvailable += 8;
			}
			bitsAvailable -= bitCount;
			array[i] = (uint)accumulator.eugw(bitsAvailable).eugp(BigNumber2.eufr.eugy(bitCount)).eugw();
		}
		return array;
	}
}
