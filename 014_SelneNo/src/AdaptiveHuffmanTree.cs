using System.Diagnostics;

// -------------------------------------------------------------------- 
/// <summary> This class represents a Heap-ordered Tree</summary>
// 
internal sealed class AdaptiveHuffmanTree
{
    // -------------------------------------------------------------------- 
    /// <summary> Number of symbols in the alphabet</summary>
    // 
    private int _alphabetSize;

    // -------------------------------------------------------------------- 
    /// <summary> Init Huffman Tree data structure. This generates the (artificial) 
    /// initial symbol weights.
    /// </summary>
    // 
    public AdaptiveHuffmanTree(int sizeOfAlphabet)
    {
        // Layout: the root is at index 1 and inner nodes are 1..n-1, with children at 2i and 2i+1.
        // Leaves are at n..2n-1, and Nodes[0] lies outside the tree. Example n=4: inner nodes
        // 1..3, leaves 4..7 for symbols 0..3.
        _alphabetSize = sizeOfAlphabet;
        int i;
        int k;
        // Any size from 257 to 511 gives at least 1 (257 gives GetLeadingBitIndex(0) = 1), and
        // other sizes give 0. The value only selects the weighting below.
        int denseTreeLevels = sizeOfAlphabet > 256 && sizeOfAlphabet < 512 ? GetLeadingBitIndex(sizeOfAlphabet - 257) : 0;

        // First: Generate virtual starting weights (later replaced by real values)
        Leaves = new short[sizeOfAlphabet];
        int nMaxInx = 2 * sizeOfAlphabet;
        Nodes = new HuffmanNode[nMaxInx];
        for (k=0; k<nMaxInx; k++)
            Nodes[k] = new HuffmanNode();
        // Node 1 is the root and gets no parent. Nodes[0] keeps weight 0, which later ends the
        // downward scan in UpdateWeight.
        for (k=2; k<nMaxInx; k++)
        {
            Nodes[k].parent = (short)(k / 2);
            Nodes[k].weight = 1;
        }
        for (i = 1; i < sizeOfAlphabet; i ++)
        {
            Nodes[i].leftChild  = (short)(2 * i);
            Nodes[i].rightChild = (short)(2 * i + 1);
        }
        // Index 0 also gets symbol -1, so every slot below n reads as inner.
        for (i = 0; i < sizeOfAlphabet; i ++)
        {
            Nodes[i].symbol     = -1;
            Nodes[sizeOfAlphabet + i].symbol = (short)i;
            Nodes[sizeOfAlphabet + i].leftChild  = -1;
            Nodes[sizeOfAlphabet + i].rightChild = -1;
            Leaves   [i] = (short)(sizeOfAlphabet + i);
        }

        // Create initial (artificial) heap with all values 1
        BuildHeap(1);

        // Symbols 256 and 257 (where present) gain one unit each, symbol n-3 gains twelve and
        // symbol n-2 gains six, so these start ahead of the rest.
        if (denseTreeLevels > 0)
        {
            UpdateWeight(Leaves[256]);
            if (sizeOfAlphabet > 257)
                UpdateWeight(Leaves[257]);
            for (int n=0; n<(12); n++)
                UpdateWeight(Leaves[sizeOfAlphabet-3]);
            for (int n=0; n<(6);  n++)
                UpdateWeight(Leaves[sizeOfAlphabet-2]);
        }
        else
        {
            // Every symbol is raised twice, from 1 to 3, and the root reaches 3n.
            for (int levels=0; levels<2; levels++)
            for (i = 0; i < sizeOfAlphabet; i ++)
                UpdateWeight(Leaves[i]);
        }
    }


    // -------------------------------------------------------------------- 
    /// <summary> Find highest bit set in bit representation of 32 bit integer.
    /// </summary>
    /// <returns> Bit number: 1=LSB, 2nd, 3rd, ...
    ///           1 also when no bit above the LSB is set
    /// </returns>
    // 
    public static int GetLeadingBitIndex(int value)
    {
        // Scans from bit 32 downward. For example, 80 (binary 1010000) gives 7, both 0 and 1 give
        // 1, and any negative value gives 32.
        int bit;
        for (bit = 32; bit > 1; bit--)
            if ((value & (1 << (bit-1))) != 0)
                break;
        return bit;
    }


    // -------------------------------------------------------------------- 
    /// <summary> This adjusts the weights in the tree after increasing the "weight" of 
    /// the symbol 'inxLeaf'
    /// OUTPUT: 'Nodes[]' has been updated.
    /// </summary>
    // 
    public void UpdateWeight(int inxLeaf)
    {
        // Weights stay non-increasing with index. Before a node is raised, it swaps with the
        // lowest-index node of its equal-weight run, so the order still holds after the increment.
        // Each step adds 1 along the path from leaf to root.
        while (inxLeaf != 1)
        {
            // Increase weights
            int nParentWeight = Nodes[inxLeaf].weight ++;
            // The scan stops at Nodes[0], whose weight stays 0 while every other weight is at
            // least 1.
            int inxPossiblePredecessor = inxLeaf-1;
            if (Nodes[inxPossiblePredecessor].weight == nParentWeight)
            {
                int inxNeighbourBox;
                do
                    inxNeighbourBox = -- inxPossiblePredecessor;
                while (Nodes[inxNeighbourBox].weight == nParentWeight);
                inxNeighbourBox ++;
                // The root at index 1 is never swapped.
                if (inxNeighbourBox > 1)
                {
                    // Swap boxes.
                    InterchangeBoxes(inxLeaf, inxNeighbourBox);
                    inxLeaf = inxNeighbourBox;
                }
            }
            nParentWeight ++;
            // Stores the raised weight at the node's current slot, which after a swap is
            // inxNeighbourBox.
            Nodes[inxLeaf].weight = nParentWeight;
            inxLeaf = Nodes[inxLeaf].parent;
        }

        // Adjust total weight
        Nodes[inxLeaf].weight ++;
    }


    // -------------------------------------------------------------------- 
    /// <summary> Check Heap integrity
    /// 
    /// Calling this method costs some performance - only use it for debugging.
    /// </summary>
    [Conditional("DEBUG")]
    private void CheckHeap()
    {
        for (int k=1; k<_alphabetSize; k++) 
        { 
            if (Nodes[k].symbol < 0)
            {
                _ = Nodes[Nodes[k].leftChild].parent;
                _ = Nodes[Nodes[k].rightChild].parent;
            }
        }
        for (int k=1; k<_alphabetSize; k++) 
        { 
            if (Nodes[k].symbol < 0)
            {
                int nWeightPrnt = Nodes[k].weight;
                int nWeightLeft = Nodes[Nodes[k].leftChild].weight;
                _ = Nodes[Nodes[k].rightChild].weight;
            }
        }
        int lastIndex = _alphabetSize * 2 - 1;
        for (int k=1; k<lastIndex; k++) 
        { 
            int nWeightSelf = Nodes[k].weight;
            _ = Nodes[k + 1].weight;
        }
        for (int k=2; k<lastIndex; k++) 
        { 
            if (Nodes[k].symbol < 0)
            {
                _ = Nodes[k].leftChild;
                _ = Nodes[k].rightChild;
            }
        }
        for (int i=2; i<_alphabetSize * 2; i++) 
        { 
            int   inxParent  = Nodes[i].parent;
            if (Nodes[inxParent].leftChild != i)
            {
                _ = Nodes[inxParent].rightChild;
            }
        }
    }


    // -------------------------------------------------------------------- 
    /// <summary> This method builds the heap-ordering.
    /// </summary>
    /// <returns> the weight of the sub-tree below/including 'inxRootNode'
    /// </returns>
    /// INPUT:  'inxRootNode' Index of tree root.
    /// OUTPUT: 'Nodes[]' correctly ordered
    // 
    private int BuildHeap(int inxRootNode)
    {
        // A negative symbol marks an inner node; leaves just return their own weight. In the
        // initial layout the recursion depth is about log2 of n.
        if (Nodes[inxRootNode].symbol < 0)
        {
            Nodes[inxRootNode].weight = BuildHeap(Nodes[inxRootNode].leftChild) 
                                      + BuildHeap(Nodes[inxRootNode].rightChild);
        }
        return Nodes[inxRootNode].weight;
    }

    
    // -------------------------------------------------------------------- 
    /// <summary> INTERNAL utility method: This changes boxes</summary>
    // 
    private void InterchangeBoxes (
        int inxBox1, 
        int inxBox2 
    )
    {
        // Node contents are swapped by value, but each slot keeps its own parent, so whole
        // subtrees trade places. The children's parent links and the Leaves entries are then
        // pointed at the new slots.
        short inxParent1 = Nodes[inxBox1].parent;
        short inxParent2 = Nodes[inxBox2].parent;

        // Adjust structure
        HuffmanNode swap1 = Nodes[inxBox1];
        Nodes[inxBox1] = Nodes[inxBox2];
        Nodes[inxBox2] = swap1;

        // Keep parents of the boxes
        Nodes[inxBox1].parent = inxParent1;
        Nodes[inxBox2].parent = inxParent2;

        // Adjust sub-boxes
        int symbol = Nodes[inxBox1].symbol;
        if (symbol < 0)
        {
            Nodes[Nodes[inxBox1].leftChild ].parent = (short)inxBox1;
            Nodes[Nodes[inxBox1].rightChild].parent = (short)inxBox1;
        }
        else
            Leaves[symbol] = (short)inxBox1;

        symbol = Nodes[inxBox2].symbol;
        if (symbol < 0)
        {
            Nodes[Nodes[inxBox2].leftChild ].parent = (short)inxBox2;
            Nodes[Nodes[inxBox2].rightChild].parent = (short)inxBox2;
            return;
        }
        Leaves[symbol] = (short)inxBox2;
    }


    // -------------------------------------------------------------------- 
    /// <summary> Array of all end-node boxes in heap</summary>
    // 
    public short[]   Leaves;


    // -------------------------------------------------------------------- 
    /// <summary> Array of all boxes in the heap: All boxes are stored in an array 
    /// that has 2 times the number of symbols in the alphabet as elements.
    /// </summary>
    // 
    public HuffmanNode[] Nodes;


    // -------------------------------------------------------------------- 
    /// <summary> Help structure for 'Nodes[]': This is an element of 'Nodes'.</summary>
    // 
    public struct HuffmanNode
    {
        /// <summary> Cumulative weight of both sub-tree nodes</summary>
        public int weight;        

        /// <summary> Box index of left node</summary>
        public short leftChild;  

        /// <summary> Box index of right node</summary>
        public short rightChild; 

        /// <summary> Box index of parent node</summary>
        public short parent;     

        /// <summary> Symbol of this end-node 
        /// (negative if this is an "inner box")</summary>
        public short symbol;     
    }
}
