internal sealed class QuadBlobRecord : ArrayBase
{
    private byte[] firstBlock;
    private byte[] secondBlock;
    private byte[] thirdBlock;
    private byte[] fourthBlock;

    internal byte[] GetFirstBlock()
    {
        return this.firstBlock;
    }

    internal void SetFirstBlock(byte[] value)
    {
        this.firstBlock = value;
    }

    internal byte[] GetSecondBlock()
    {
        return this.secondBlock;
    }

    internal void SetSecondBlock(byte[] value)
    {
        this.secondBlock = value;
    }

    internal byte[] GetThirdBlock()
    {
        return this.thirdBlock;
    }

    internal void SetThirdBlock(byte[] value)
    {
        this.thirdBlock = value;
    }

    internal byte[] GetFourthBlock()
    {
        return this.fourthBlock;
    }

    internal void SetFourthBlock(byte[] value)
    {
        this.fourthBlock = value;
    }

    /// <summary>
    /// Blocks are compared by content, and two null blocks count as equal.
    /// </summary>
    protected bool IsEqualTo(QuadBlobRecord other)
    {
        if (!TextLayout2.ArraysEqual<byte>(this.GetFirstBlock(), other.GetFirstBlock()))
        {
            return false;
        }

        if (!TextLayout2.ArraysEqual<byte>(this.GetSecondBlock(), other.GetSecondBlock()))
        {
            return false;
        }

        if (!TextLayout2.ArraysEqual<byte>(this.GetThirdBlock(), other.GetThirdBlock()))
        {
            return false;
        }
        return TextLayout2.ArraysEqual<byte>(this.GetFourthBlock(), other.GetFourthBlock());
    }

    public override bool Equals(object obj)
    {
        if (obj == null)
        {
            return false;
        }

        if ((object)this == obj)
        {
            return true;
        }

        if (obj.GetType() != this.GetType())
        {
            return false;
        }

        return this.IsEqualTo((QuadBlobRecord)obj);
    }

    /// <summary>
    /// The hash is built from array references, not contents. Two records that Equals treats as
    /// equal may therefore hash differently, which matters if these records are used as dictionary
    /// keys.
    /// </summary>
    public override int GetHashCode()
    {
        int num = ((((this.GetFirstBlock() == null) ? 0 : this.GetFirstBlock().GetHashCode()) * 397) ^ ((this.GetSecondBlock() == null) ? 0 : this.GetSecondBlock().GetHashCode())) * 397;
        int hashCode;
        if (this.GetThirdBlock() == null)
        {
            hashCode = 0;
        }
        else
        {
            hashCode = this.GetThirdBlock().GetHashCode();
        }
        return (num ^ hashCode) * 397 ^ ((this.GetFourthBlock() == null) ? 0 : this.GetFourthBlock().GetHashCode());
    }

    /// <summary>
    /// A constant size, whatever the block lengths are.
    /// </summary>
    internal override int GetSize()
    {
        return 1024;
    }
}
