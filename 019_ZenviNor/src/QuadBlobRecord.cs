/// <summary>
/// Holds four independent byte arrays, any of which may be null, and compares them by content.
/// Equals requires the exact same runtime type, then compares the blocks from first to fourth and
/// stops at the first difference. GetHashCode folds the four content hashes with a multiply-by-397
/// and xor chain, using 0 for a null block. So records with equal bytes in every block hash alike
/// even when their arrays are different objects. GetSize always returns 1024, whatever the blocks'
/// lengths. The setters store the given arrays as they are, so later edits to those arrays change
/// both equality and hash.
/// </summary>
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
    /// The hash is built from array contents, so records that Equals treats as equal hash alike.
    /// </summary>
    public override int GetHashCode()
    {
        int num = ((((this.GetFirstBlock() == null) ? 0 : ArrayHelper.GetArrayHashCode(this.GetFirstBlock())) * 397) ^ ((this.GetSecondBlock() == null) ? 0 : ArrayHelper.GetArrayHashCode(this.GetSecondBlock()))) * 397;
        int hashCode;
        if (this.GetThirdBlock() == null)
        {
            hashCode = 0;
        }
        else
        {
            hashCode = ArrayHelper.GetArrayHashCode(this.GetThirdBlock());
        }
        return (num ^ hashCode) * 397 ^ ((this.GetFourthBlock() == null) ? 0 : ArrayHelper.GetArrayHashCode(this.GetFourthBlock()));
    }

    internal override int GetSize()
    {
        return 1024;
    }
}
