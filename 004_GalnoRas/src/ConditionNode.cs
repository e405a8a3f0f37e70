/// <summary>
/// Holds a binary tree in which a leaf carries a non-negative Value and an inner node has two
/// children and a Value of -1, which is also what ToString returns for it. Build reads the tree in
/// preorder from a BitReader: a 1 bit is followed by a 16-bit leaf value, and a 0 bit by the left
/// subtree and then the right one. Emit writes the same preorder shape, but each leaf value takes
/// 24 bits.
/// </summary>
internal sealed class ConditionNode
{
    public ConditionNode(ConditionNode left, ConditionNode right)
    {
        this.Left = left;
        this.Right = right;
        this.Value = -1;
    }

    public ConditionNode(int pos)
    {
        this.Value = pos;
        this.Left = null;
        this.Right = null;
    }

    public void Emit(BitWriter dfa)
    {
        bool flag = this.Value < 0;
        if (flag)
        {
            dfa.WriteBit(false);
            this.Left.Emit(dfa);
            this.Right.Emit(dfa);
        }
        else
        {
            dfa.WriteBit(true);
            dfa.WriteUnaligned24(this.Value);
        }
    }

    public static ConditionNode Build(BitReader nfa)
    {
        bool flag = nfa.ReadBit();
        ConditionNode result;
        if (flag)
        {
            result = new ConditionNode(nfa.ReadUInt16());
        }
        else
        {
            ConditionNode left = Build(nfa);
            ConditionNode right = Build(nfa);
            result = new ConditionNode(left, right);
        }
        return result;
    }

    public override string ToString()
    {
        return this.Value.ToString();
    }

    public readonly ConditionNode Left;

    public readonly ConditionNode Right;

    public readonly int Value;
}
