/*
 * Builds and checks hash trees whose leaves are hashes of secrets derived from a secret seed and
 * an address. ComputeRoot folds 2^height consecutive leaves into one root using a stack.
 * BuildNodeTable calls it to produce, for each of TreeCount trees, the secret of one
 * digest-selected leaf plus the sibling subtree roots along that leaf's path. ComputeRootFromNodes
 * takes those parts, climbs each path back to its tree root, and hashes all roots together into
 * one value. Both methods must read the leaf indices the same way, which directIndices decides.
 */
using System.Collections.Generic;

internal sealed class MerkleTree2
{
	private readonly TreeParameters parameters;

	internal MerkleTree2(TreeParameters parameters)
	{
		this.parameters = parameters;
	}

	internal byte[] ComputeRoot(byte[] secretSeed, uint startIndex, int height, byte[] publicSeed, AddressBuilder address)
	{
		// startIndex must be a multiple of 2^height, or null is returned. With height 2, 4 passes
		// the check, but 6 becomes 4 and fails.
		if (startIndex >> height << height != startIndex)
		{
			return null;
		}
		Stack<PendingNode> stack = new Stack<PendingNode>();
		AddressBuilder nodeAddress = new AddressBuilder(address);
		byte[] secret = new byte[parameters.HashLength];
		for (uint leaf = 0u; leaf < (uint)(1 << height); leaf++)
		{
			nodeAddress.SetTypeAndClear(6u);
			nodeAddress.SetKeyPairAddress(address.GetKeyPairAddress());
			nodeAddress.SetTreeHeight(0u);
			nodeAddress.SetTreeIndex(startIndex + leaf);
			parameters.DeriveSecret(publicSeed, secretSeed, nodeAddress, secret, 0);
			nodeAddress.SetType(3u);
			byte[] node = parameters.Hash(publicSeed, nodeAddress, secret);
			nodeAddress.SetTreeHeight(1u);
			uint nodeHeight = 1u;
			uint treeIndex = startIndex + leaf;
			// A new node merges with the stack top while both stand at the same height, with the
			// popped node as the left input and the parent index (i-1)/2. For height 2 from index
			// 0, leaf 1 joins leaf 0 into node 0 at height 2. Leaf 3 joins leaf 2, and that node
			// then joins node 0 into the root, the only entry left.
			while (stack.Count > 0 && stack.Peek().Height == nodeHeight)
			{
				treeIndex = (treeIndex - 1u) / 2u;
				nodeAddress.SetTreeIndex(treeIndex);
				PendingNode left = stack.Pop();
				parameters.Hash(publicSeed, nodeAddress, left.Value, node, node);
				nodeHeight++;
				nodeAddress.SetTreeHeight(nodeHeight);
			}
			stack.Push(new PendingNode(node, nodeHeight));
		}
		return stack.Peek().Value;
	}

	internal PayloadParts[] BuildNodeTable(byte[] digest, byte[] secretSeed, byte[] publicSeed, AddressBuilder address, bool directIndices)
	{
		AddressBuilder nodeAddress = new AddressBuilder(address);
		PayloadParts[] parts = new PayloadParts[parameters.TreeCount];
		uint[] indices = directIndices ? null : ReadIndices(digest, parameters.TreeHeight, parameters.TreeCount);
		uint leaves = parameters.LeavesPerTree;
		for (uint tree = 0u; tree < parameters.TreeCount; tree++)
		{
			uint index = directIndices ? ReadIndex(digest, (int)tree, parameters.TreeHeight) : indices[tree];
			nodeAddress.SetTypeAndClear(6u);
			nodeAddress.SetKeyPairAddress(address.GetKeyPairAddress());
			nodeAddress.SetTreeHeight(0u);
			nodeAddress.SetTreeIndex(tree * leaves + index);
			byte[] secret = new byte[parameters.HashLength];
			parameters.DeriveSecret(publicSeed, secretSeed, nodeAddress, secret, 0);
			nodeAddress.SetType(3u);
			byte[][] path = new byte[parameters.TreeHeight][];
			for (int level = 0; level < parameters.TreeHeight; level++)
			{
				// Each level's path entry is the root of the sibling subtree of size 2^level. For
				// index 5, level 0 takes leaf 4, level 1 the subtree over leaves 6–7, and level 2
				// the subtree over leaves 0–3.
				uint sibling = index >> level ^ 1u;
				path[level] = ComputeRoot(secretSeed, tree * leaves + (sibling << level), level, publicSeed, nodeAddress);
			}
			parts[tree] = new PayloadParts(secret, path);
		}
		return parts;
	}

	internal byte[] ComputeRootFromNodes(PayloadParts[] parts, byte[] digest, byte[] publicSeed, AddressBuilder address, bool directIndices)
	{
		byte[][] roots = new byte[parameters.TreeCount][];
		uint leaves = parameters.LeavesPerTree;
		uint[] indices = directIndices ? null : ReadIndices(digest, parameters.TreeHeight, parameters.TreeCount);
		for (uint tree = 0u; tree < parameters.TreeCount; tree++)
		{
			uint index = directIndices ? ReadIndex(digest, (int)tree, parameters.TreeHeight) : indices[tree];
			byte[] secret = parts[tree].GetHeader();
			address.SetTreeHeight(0u);
			address.SetTreeIndex(tree * leaves + index);
			byte[] node = parameters.Hash(publicSeed, address, secret);
			byte[][] path = parts[tree].GetChunks();
			uint treeIndex = tree * leaves + index;
			for (int level = 0; level < parameters.TreeHeight; level++)
			{
				address.SetTreeHeight((uint)(level + 1));
				// A clear bit puts the current node on the left of its path sibling, and a set bit
				// puts it on the right. The address is the caller's own object, so this call
				// changes it.
				if ((index >> level & 1u) == 0u)
				{
					treeIndex /= 2u;
					address.SetTreeIndex(treeIndex);
					parameters.Hash(publicSeed, address, node, path[level], node);
				}
				else
				{
					treeIndex = (treeIndex - 1u) / 2u;
					address.SetTreeIndex(treeIndex);
					parameters.Hash(publicSeed, address, path[level], node, node);
				}
			}
			roots[tree] = node;
		}
		AddressBuilder rootAddress = new AddressBuilder(address);
		rootAddress.SetTypeAndClear(4u);
		rootAddress.SetKeyPairAddress(address.GetKeyPairAddress());
		byte[] result = new byte[parameters.HashLength];
		parameters.Hash(publicSeed, rootAddress, ByteArrayHelper.Concat(roots), result);
		return result;
	}

	private static uint ReadIndex(byte[] digest, int tree, int height)
	{
		int bit = tree * height;
		uint index = 0u;
		for (int i = 0; i < height; i++)
		{
			index ^= ((uint)digest[bit >> 3] >> (bit & 7) & 1u) << i;
			bit++;
		}
		return index;
	}

	/// <summary>
	/// Reads the digest as one big-endian bit stream, height bits per index, unlike ReadIndex's
	/// low-bit-first layout. With height 12, the first index is byte 0 followed by the top half of
	/// byte 1, and the second is the low half of byte 1 followed by byte 2.
	/// </summary>
	private static uint[] ReadIndices(byte[] digest, int height, int count)
	{
		uint[] indices = new uint[count];
		int offset = 0;
		int bits = 0;
		BigNumber accumulator = BigNumber.Zero;
		for (int i = 0; i < count; i++)
		{
			while (bits < height)
			{
				accumulator = accumulator.ShiftLeft(8).Add(BigNumber.FromInt(digest[offset]));
				offset++;
				bits += 8;
			}
			bits -= height;
			indices[i] = (uint)accumulator.ShiftRight(bits).Mod(BigNumber.Two.Pow(height)).ToInt32();
		}
		return indices;
	}
}
