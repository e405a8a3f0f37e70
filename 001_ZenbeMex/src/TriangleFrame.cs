/*
 * Holds three BigNumber2 points and a fourth wrapped value, together with two projection values
 * and a cross vector derived from the points. The record constructor reads all four wrapped values
 * from the source and recomputes the derived values. The three-number constructor orders the
 * second and third points ascending, rejects equal ones, and computes the fourth value as cqiz of
 * the third and second points. WriteTo emits the four wrapped values in the order the record
 * constructor reads them.
 */
using System;

/// <summary>
/// Holds three points together with derived projection and cross vectors.
/// </summary>
internal sealed class TriangleFrame : BinarySerializable, IDescriptor
{
    private readonly WrappedObject mPointOne;
    private readonly WrappedObject mPointTwo;
    private readonly WrappedObject mPointThree;
    private readonly WrappedObject mReverseCross;
    private readonly BigNumber2 mProjectionOne;
    private readonly BigNumber2 mProjectionTwo;
    private readonly BigNumber2 mCrossVector;

    /// <summary>
    /// Initializes a new instance of this class from a source record.
    /// </summary>
    public TriangleFrame(ISourceRecord source)
    {
        mPointOne = new WrappedObject(source);
        mPointTwo = new WrappedObject(source);
        mPointThree = new WrappedObject(source);
        mReverseCross = new WrappedObject(source);

        // The derived values are not serialized and are recomputed from the decoded points, while
        // mReverseCross is read as stored.
        mProjectionOne = mPointOne.bsij().euhb(mPointTwo.bsij().euhc(BigNumber2.eufq));
        mProjectionTwo = mPointOne.bsij().euhb(mPointThree.bsij().euhc(BigNumber2.eufq));
        mCrossVector = BigMath.cqiz(mPointTwo.bsij(), mPointThree.bsij());
    }

    /// <summary>
    /// Initializes a new instance of this class; the second and third points are put in ascending order.
    /// </summary>
    public TriangleFrame(BigNumber2 first, BigNumber2 second, BigNumber2 third)
    {
        // Equal second and third points throw. If second is 5 and third is 3, they are swapped so
        // point two is 3 and point three is 5.
        int order = second.CompareTo(third);
        if (order == 0)
            throw new ArgumentException(StringTable.cgza(1246069303));
        if (order > 0)
        {
            BigNumber2 swap = second;
            second = third;
            third = swap;
        }

        mPointOne = new WrappedObject(first);
        mPointTwo = new WrappedObject(second);
        mPointThree = new WrappedObject(third);
        // The arguments are in reverse order compared with mCrossVector.
        mReverseCross = new WrappedObject(BigMath.cqiz(third, second));

        mProjectionOne = first.euhb(second.euhc(BigNumber2.eufq));
        mProjectionTwo = first.euhb(third.euhc(BigNumber2.eufq));
        mCrossVector = BigMath.cqiz(second, third);
    }

    public BigNumber2 GetEdgeVector()
    {
        // Recomputed on each call from points two and three.
        return mPointTwo.bsij().euha(mPointThree.bsij());
    }

    public BigNumber2 GetPointOne()
    {
        return mPointOne.bsij();
    }

    public BigNumber2 GetPointTwo()
    {
        return mPointTwo.bsij();
    }

    public BigNumber2 GetPointThree()
    {
        return mPointThree.bsij();
    }

    public BigNumber2 GetProjectionOne()
    {
        return mProjectionOne;
    }

    public BigNumber2 GetProjectionTwo()
    {
        return mProjectionTwo;
    }

    public BigNumber2 GetCrossVector()
    {
        return mCrossVector;
    }

    public string GetDescription()
    {
        return StringTable.cgza(1246076473);
    }

    public override byte[] ToBytes()
    {
        try
        {
            // Any exception from the base serialization is swallowed and null is returned, so
            // callers must handle null.
            return base.ToBytes();
        }
        catch (Exception)
        {
            return null;
        }
    }

    public override void WriteTo(BlockStreamWriter writer)
    {
        // This order must match the order in which the record constructor reads the four wrapped
        // values.
        writer.WriteItems(new BinarySerializable[] { mPointOne, mPointTwo, mPointThree, mReverseCross });
    }
}
