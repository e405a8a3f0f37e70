/// <summary>
/// Builds length-limited Huffman codes for one alphabet and stores them, bit-reversed, in a
/// RunLengthEncoder3. BuildCodeLengths runs three steps in order. OptimizeForRle smooths the
/// histogram in place and marks long runs in a caller-supplied flag array. GenerateOptimalTree
/// sorts CodeEntry nodes in a shared scratch buffer and merges them into a tree whose depths become
/// the code lengths. AssignCodes turns those lengths into canonical codes, and when a tree is too
/// deep the tree step is retried with a rising floor on every count until the longest code fits
/// maxCodeLength.
/// </summary>
internal struct CodeEntry
{
    /// <summary>
    /// Offset of a child counted from the first slot after the leaves (see SetBitDepths); -1 in
    /// both child fields marks a leaf.
    /// </summary>
    public int leftChild;

    public int rightChild;

    /// <summary>
    /// For leaves, the histogram count raised to the current floor; for merged nodes, the sum of
    /// both children.
    /// </summary>
    public long weight;

    /// <summary>
    /// Alphabet index for leaves, -1 for merged nodes.
    /// </summary>
    public int symbol;

    /// <summary>
    /// The histogram is rewritten by the smoothing step before the tree is built. codeLengths only
    /// serves as the run-flag array, while the real lengths go into node.GetCodeLengths().
    /// huffmanNodesBuffer needs at least 3n-2 entries for n nonzero counts.
    /// </summary>
    public static void BuildCodeLengths(long[] histogram, int maxCodeLength, byte[] codeLengths, global::CodeEntry[] huffmanNodesBuffer, global::RunLengthEncoder3 node)
    {
        int numberOfCodeLengths = node.GetSymbolCount();
        // The smoothing step only ever sets flags to 1, so they are cleared first.
        global::MathUtil.Fill(codeLengths, (byte)0);
        OptimizeForRle(numberOfCodeLengths, codeLengths, histogram);
        GenerateOptimalTree(histogram, numberOfCodeLengths, huffmanNodesBuffer, maxCodeLength, node.GetCodeLengths());
        AssignCodes(node);
    }

    /// <summary>
    /// Takes code four bits at a time, lowest nibble first. Each nibble is looked up in
    /// DeflateTables.biqy and placed at a shift counting down from 16, then the result is shifted
    /// right by 16 - codeLength. For codeLength 7 the loop runs twice (shifts 12 and 8) and the
    /// final shift is 9; codeLength 0 returns 0.
    /// </summary>
    public static long ReverseBits(int codeLength, long code)
    {
        long invertedCode = 0L;
        int nibblesCount = 0;
        while (nibblesCount < codeLength)
        {
            nibblesCount += 4;
            invertedCode |= global::DeflateTables.biqy[code & 15] << (16 - nibblesCount);
            code >>= 4;
        }

        invertedCode >>= 16 - codeLength;
        return invertedCode;
    }

    /// <summary>
    /// Canonical assignment: counts symbols per length, derives the first code of each length, then
    /// gives codes out in symbol order within each length. Both tables have 16 slots, so lengths
    /// must lie in 0..15.
    /// </summary>
    private static void AssignCodes(global::RunLengthEncoder3 huffmanThreeNode)
    {
        int[] codeLengthCount = new int[16];
        int[] nextCode = new int[16];
        int code;
        int numberOfCodeLengths = huffmanThreeNode.GetSymbolCount();
        for (int index = 0; index < numberOfCodeLengths; index++)
        {
            int codeLength = huffmanThreeNode.GetCodeLengths()[index];
            // At this point nextCode holds the number of symbols of each length; codeLengthCount
            // below holds the next code to give for each length.
            nextCode[codeLength]++;
        }

        // Unused symbols have length 0 and must not take code space.
        nextCode[0] = 0;
        codeLengthCount[0] = 0;
        code = 0;
        for (int index = 1; index <= 15; index++)
        {
            // Example with lengths {1, 2, 2}: length 1 starts at (0+0)<<1 = 0 and length 2 at
            // (0+1)<<1 = 2, so the two 2-bit symbols get 2 and 3.
            code = (code + nextCode[index - 1]) << 1;
            codeLengthCount[index] = code;
        }

        for (int index = 0; index < numberOfCodeLengths; index++)
        {
            int codeLength = huffmanThreeNode.GetCodeLengths()[index];
            // The post-increment gives the next symbol of the same length the following code;
            // symbols of length 0 get 0.
            huffmanThreeNode.GetSymbols()[index] = (short)ReverseBits(codeLength, codeLengthCount[codeLength]++);
        }
    }

    /// <summary>
    /// Writes a depth for each symbol with a nonzero count into codeLengths; slots of unused
    /// symbols are not written here.
    /// </summary>
    private static void GenerateOptimalTree(long[] histogram, int alphabetSize, global::CodeEntry[] huffmanNodesBuffer, int maxCodeLength, byte[] codeLengths)
    {
        long lenMountain;
        int numberOfSymbols;
        int numberOfSymbolsLeft = 0;

        // Count the number of used symbols (non zero frequency).
        for (int i = 0; i < alphabetSize; ++i)
        {
            if (histogram[i] != 0L)
            {
                ++numberOfSymbolsLeft;
            }
        }

        // With no used symbol no length is written at all.
        if (numberOfSymbolsLeft == 0)
        {
            return;
        }

        numberOfSymbols = numberOfSymbolsLeft;

        // Raise the minimum count until no code length exceeds the limit
        for (lenMountain = (long)1; lenMountain > 0; lenMountain <<= 1)
        {
            // In order to make this code cache friendly and speed, we store nodes in a heap in the form of binary tree (No pointer)
            // each node knows its parent. Each node contain frequency from its children represented as symbols

            // Construct leaves from the frequency for each used alphabet symbols
            int activeNodes = numberOfSymbolsLeft;
            int nodeIndex = 0;
            for (int i = 0; i < alphabetSize; ++i)
            {
                if (histogram[i] != 0)
                {
                    // lenMountain is a floor on every count: 1, then 2, 4 and so on. Lifting small
                    // weights flattens the tree and shortens the deepest codes; the doubling ends
                    // if the shift overflows to a negative value.
                    long cost = histogram[i] < lenMountain ? lenMountain : histogram[i];
                    huffmanNodesBuffer[nodeIndex].weight = cost;
                    huffmanNodesBuffer[nodeIndex].symbol = i;
                    huffmanNodesBuffer[nodeIndex].leftChild = -1;
                    huffmanNodesBuffer[nodeIndex].rightChild = -1;
                    ++nodeIndex;
                }
            }

            // Merge the two minimal present in the huffmanNodes buffer and create interanl nodes in the buffer

            // Sort nodes by increasing frequency order
            System.Array.Sort(huffmanNodesBuffer, 0, activeNodes, new global::CodeEntry.WeightComparer());
            // WeightComparer sorts by decreasing weight, so the two lightest nodes sit at the end
            // of the active range.
            if (activeNodes > 1)
            {
                int start = 0;
                int position;
                // Each pass removes two nodes and inserts one, so activeNodes -= 2 plus this ++
                // leaves one fewer active node.
                for (; activeNodes > 1; activeNodes++)
                {
                    // Move the two least frequent nodes behind the leaves
                    huffmanNodesBuffer[numberOfSymbols + start++] = huffmanNodesBuffer[activeNodes - 1];
                    // Removed nodes are parked at numberOfSymbols + start so merged nodes can
                    // refer to them by offset; start reaches 2(n-1), hence the 3n-2 buffer size.
                    huffmanNodesBuffer[numberOfSymbols + start++] = huffmanNodesBuffer[activeNodes - 2];
                    long newCost = huffmanNodesBuffer[numberOfSymbols + start - 1].weight + huffmanNodesBuffer[numberOfSymbols + start - 2].weight;
                    activeNodes -= 2;

                    // Finds the first slot whose weight is not above the new sum, so inserting
                    // there keeps the active range in decreasing order.
                    for (position = 0; position < activeNodes; ++position)
                    {
                        if (huffmanNodesBuffer[position].weight <= newCost)
                        {
                            break;
                        }
                    }

                    if (activeNodes - position > 0)
                    {
                        System.Array.Copy(huffmanNodesBuffer, position, huffmanNodesBuffer, position + 1, activeNodes - position);
                    }

                    huffmanNodesBuffer[position].weight = newCost;
                    huffmanNodesBuffer[position].symbol = -1;
                    // Child offsets point at the two nodes just parked behind the leaves.
                    huffmanNodesBuffer[position].leftChild = start - 1;
                    huffmanNodesBuffer[position].rightChild = start - 2;
                }

                // Build the code table from the tree representation
                SetBitDepths(huffmanNodesBuffer[0], huffmanNodesBuffer, numberOfSymbols, codeLengths, 0);
            }
            else if (activeNodes == 1)
            {
                // A single used symbol still needs a one-bit code.
                codeLengths[huffmanNodesBuffer[0].symbol] = 1;
            }

            // Stop once no code length exceeds the limit
            byte code = codeLengths[0];
            for (int i = 1; i < alphabetSize; ++i)
            {
                if (code < codeLengths[i])
                {
                    code = codeLengths[i];
                }
            }

            // Otherwise rebuild with the floor doubled; the next round overwrites the lengths just
            // written.
            if (code <= maxCodeLength)
            {
                break;
            }
        }
    }

    /// <summary>
    /// The parameter named codeLengths holds histogram counts and is rewritten. sameLengthCodeFlags
    /// gets 1 for each slot in a long run, and only the prefix up to the last nonzero count is
    /// touched.
    /// </summary>
    private static void OptimizeForRle(int alphabetSize, byte[] sameLengthCodeFlags, long[] codeLengths)
    {
        // Trims trailing zero counts; an all-zero histogram returns with nothing changed.
        while (alphabetSize >= 0)
        {
            if (alphabetSize == 0)
            {
                return;
            }

            if (codeLengths[alphabetSize - 1] != 0L)
            {
                break;
            }

            alphabetSize--;
        }

        long length;

        length = codeLengths[0];
        {
            int runBegin = 0;

            // count how many time each code is repeated
            for (int runEnd = 0; runEnd < alphabetSize + 1; ++runEnd)
            {
                if (runEnd == alphabetSize || codeLengths[runEnd] != length)
                {
                    // Runs of at least 5 zeros or at least 7 equal nonzero counts are flagged so
                    // the smoothing pass leaves them alone.
                    if ((length == 0 && runEnd - runBegin >= 5) || (length != 0 && runEnd - runBegin >= 7))
                    {
                        // Encode the same code lengths on the same stream 
                        for (int i = 0; i < runEnd - runBegin; ++i)
                        {
                            sameLengthCodeFlags[runEnd - i - 1] = 1;
                        }
                    }

                    runBegin = runEnd;
                    if (runEnd != alphabetSize)
                    {
                        length = codeLengths[runEnd];
                    }
                }
            }
        }

        // Compute the average of the sequence of code in code length
        {
            int numberOfSymbols = 0;
            long average = codeLengths[0];
            long sum = 0;
            // Groups neighbouring counts within 3 of a running average into a stride. At a flagged
            // slot, the slot after one, a distant count or the end, a stride of 4 or more (or of 3
            // or more zeros) is replaced by its rounded mean, at least 1 unless all zero. Example:
            // 10, 11, 12, 13, 40 gives sum 46 at the 40, mean (46+2)/4 = 12, so the first four
            // become 12.
            for (int index = 0; index < alphabetSize + 1; ++index)
            {
                // we approximate the average with a fixed point solution
                if (index == alphabetSize || sameLengthCodeFlags[index] != 0 || (index != 0 && sameLengthCodeFlags[index - 1] != 0) || !IsClose((int)codeLengths[index], (int)average))
                {
                    if (numberOfSymbols >= 4 || (numberOfSymbols >= 3 && sum == 0))
                    {
                        long newAverage;
                        newAverage = (sum + numberOfSymbols / 2) / numberOfSymbols;
                        if (newAverage < 1)
                        {
                            newAverage = 1;
                        }

                        if (sum == 0)
                        {
                            newAverage = 0;
                        }

                        for (int ix = 0; ix < numberOfSymbols; ++ix)
                        {
                            codeLengths[index - ix - 1] = newAverage;
                        }
                    }

                    numberOfSymbols = 0;
                    sum = 0;
                    // The next stride starts from the rounded mean of the next four counts when
                    // four remain, else from the current count.
                    if (index < alphabetSize - 3)
                    {
                        // Search the four next element ahead
                        average = (codeLengths[index] + codeLengths[index + 1] + codeLengths[index + 2] + codeLengths[index + 3] + 2) / 4;
                    }
                    else if (index < alphabetSize)
                    {
                        average = codeLengths[index];
                    }
                    else
                    {
                        average = 0;
                    }
                }

                numberOfSymbols++;
                if (index != alphabetSize)
                {
                    sum += codeLengths[index];
                    if (numberOfSymbols >= 4)
                    {
                        average = (sum + numberOfSymbols / 2) / numberOfSymbols;
                    }
                }
            }
        }
    }

    /// <summary>
    /// An entry with leftChild &gt;= 0 is internal; its children are read at numberOfCodes + offset
    /// one level deeper. A leaf writes its depth, and recursion depth equals tree depth.
    /// </summary>
    private static void SetBitDepths(global::CodeEntry currentNode, global::CodeEntry[] huffmanNodesBuffer, int numberOfCodes, byte[] codeLengths, int codeLength)
    {
        if (currentNode.leftChild >= 0)
        {
            // This node is an interal node not a symbol, so we recursively compute branches
            SetBitDepths(huffmanNodesBuffer[numberOfCodes + currentNode.leftChild], huffmanNodesBuffer, numberOfCodes, codeLengths, codeLength + 1);
            SetBitDepths(huffmanNodesBuffer[numberOfCodes + currentNode.rightChild], huffmanNodesBuffer, numberOfCodes, codeLengths, codeLength + 1);
            return;
        }

        // This is a symbol not an internal node, so we gave this symbol a code length
        codeLengths[currentNode.symbol] = (byte)codeLength;
    }

    /// <summary>
    /// True when the two values differ by at most 3.
    /// </summary>
    private static bool IsClose(int x, int y)
    {
        switch (global::System.Math.Abs(x - y))
        {
            case 0:
            case 1:
            case 2:
            case 3:
                return true;
            default:
                return false;
        }
    }

    /// <summary>
    /// Orders by decreasing weight, using the difference cast to int, and breaks equal weights by
    /// increasing symbol so the sort result is deterministic.
    /// </summary>
    private sealed class WeightComparer : global::System.Collections.IComparer
    {
        public int Compare(object left, object right)
        {
            global::CodeEntry v1 = (global::CodeEntry)left;
            global::CodeEntry v2 = (global::CodeEntry)right;
            int order = (int)(v2.weight - v1.weight);
            order = order == 0 ? v1.symbol - v2.symbol : order;
            return order;
        }
    }
}
