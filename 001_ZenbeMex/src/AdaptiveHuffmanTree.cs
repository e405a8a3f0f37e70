/// <summary>
/// Adaptive Huffman coding over a fixed alphabet, with one tree either reading symbols from a
/// BitReader2 or writing codes to a BitStreamWriter. Nodes sit in a heap-shaped array from index 1,
/// and the leaves for symbols 0..symbolCount-1 fill its upper half. AllocateLeaf decodes and
/// UpdateLeaf encodes, and both then call IncrementPath, so a reader and a writer given the same
/// symbols keep identical trees.
/// </summary>
internal sealed class AdaptiveHuffmanTree
{
	private readonly TreeNode5[] nodes;

	private readonly TreeNode5 root;

	private readonly BitCursor bitStream;

	private readonly IndexedList<TreeNode5> leaves = new IndexedList<TreeNode5>();

	internal AdaptiveHuffmanTree(int symbolCount, BitCursor bitStream)
	{
		this.bitStream = bitStream;
		// Slot 0 stays null so node i has parent i/2 and children 2i and 2i+1; with 4 symbols,
		// nodes 1–3 are internal and nodes 4–7 hold symbols 0–3.
		int nodeCount = 2 * symbolCount;
		nodes = new TreeNode5[nodeCount];
		for (int i = 1; i < nodeCount; i++)
		{
			TreeNode5 newNode = new TreeNode5();
			newNode.fbce = i;
			nodes[i] = newNode;
		}
		for (int j = 1; j < nodeCount; j++)
		{
			TreeNode5 node = nodes[j];
			if (j > 1)
			{
				node.fbcf = nodes[j / 2];
			}
			if (j < symbolCount)
			{
				node.fbcg = nodes[2 * j];
				node.fbch = nodes[2 * j + 1];
			}
			if (j >= symbolCount)
			{
				node.fbci = j - symbolCount;
				node.fbcj = 1L;
				leaves.abea(node.fbci, node);
			}
		}
		root = nodes[1];
		root.fbck();
	}

	/// <summary>
	/// Raises fbcj from the leaf up to the root; when the previous slot now weighs one less, the
	/// node moves toward index 1. Example: node 6 goes from 3 to 4 and slots 5, 4, 3 weigh 3, 3, 5,
	/// so the scan stops at 4 and swaps 6 with 4.
	/// </summary>
	internal void IncrementPath(int symbol)
	{
		TreeNode5 node = leaves[symbol];
		while (true)
		{
			node.fbcj++;
			if (node == root)
			{
				break;
			}
			if (nodes[node.fbce - 1].fbcj == node.fbcj - 1)
			{
				int i = node.fbce - 1;
				while (true)
				{
					if (nodes[i - 1].fbcj >= node.fbcj)
					{
						SwapNodes(node.fbce, i);
						break;
					}
					i--;
				}
			}
			node = node.fbcf;
		}
	}

	internal int AllocateLeaf()
	{
		int symbol = ReadSymbol();
		IncrementPath(symbol);
		return symbol;
	}

	internal void UpdateLeaf(int symbol)
	{
		WriteCode(symbol);
		IncrementPath(symbol);
	}

	internal int GetWeight(int symbol)
	{
		TreeNode5 node = leaves[symbol];
		int depth = 0;
		while (node != root)
		{
			depth++;
			node = node.fbcf;
		}
		return depth * 65536;
	}

	private int ReadSymbol()
	{
		TreeNode5 node = root;
		// The cast throws InvalidCastException when the tree was built over a writer; WriteCode
		// likewise needs a BitStreamWriter.
		BitReader2 reader = (BitReader2)bitStream;
		while (!node.fbcl())
		{
			node = (reader.ReadBit() ? node.fbch : node.fbcg);
		}
		return node.fbci;
	}

	private void WriteCode(int symbol)
	{
		TreeNode5 node = leaves[symbol];
		int code = 0;
		int mask = 1;
		int length = 0;
		// The leaf's own edge goes in bit 0 and the root's edge in the highest bit, with a right
		// child giving 1 as in ReadSymbol; a right leaf under a left child yields code 1, length
		// 2.
		while (node != root)
		{
			TreeNode5 parent = node.fbcf;
			bool isRight = parent.fbch == node;
			code = BitOperations2.SetOrClearBits(code, mask, isRight);
			mask <<= 1;
			length++;
			node = parent;
		}
		((BitStreamWriter)bitStream).WriteInt(code, length);
	}

	/// <summary>
	/// Rewrites fbce on both nodes so that each node's fbce keeps matching its array slot.
	/// </summary>
	private void SwapNodes(int firstIndex, int secondIndex)
	{
		TreeNode5 first = nodes[firstIndex];
		TreeNode5 second = nodes[secondIndex];
		nodes[firstIndex] = second;
		nodes[secondIndex] = first;
		nodes[firstIndex].fbce = firstIndex;
		nodes[secondIndex].fbce = secondIndex;
		ReplaceChildren(first, second);
	}

	private static void ReplaceChildren(TreeNode5 first, TreeNode5 second)
	{
		TreeNode5 firstParent = first.fbcf;
		TreeNode5 secondParent = second.fbcf;
		if (firstParent.fbcg == first)
		{
			firstParent.fbck(second);
		}
		else
		{
			firstParent.fbcl(second);
		}
		if (secondParent.fbcg == second)
		{
			secondParent.fbck(first);
		}
		else
		{
			secondParent.fbcl(first);
		}
	}
}
