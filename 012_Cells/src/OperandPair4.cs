/*
 * Holds two integers as Header values and writes them as a two-element DER sequence, left first.
 * The ElementSet constructor rejects any set whose count is not exactly two with
 * ArgumentException. The getters return each value through ToPositiveBigInteger.
 */
using System;

internal sealed class OperandPair4 : SerializableBase
{
    internal Header LeftOperand;

    internal Header RightOperand;

    public OperandPair4(BigNumber2 left, BigNumber2 right)
    {
        LeftOperand = new Header(left);
        RightOperand = new Header(right);
    }

    public OperandPair4(ElementSet elements)
    {
        if (elements.Count() != 2)
        {
            throw new ArgumentException(StringPool.Lookup(-188230759), StringPool.Lookup(-188349552));
        }
        LeftOperand = Header.GetInstance(elements[0]);
        RightOperand = Header.GetInstance(elements[1]);
    }

    public BigNumber2 GetLeftValue()
    {
        return LeftOperand.ToPositiveBigInteger();
    }

    public BigNumber2 GetRightValue()
    {
        return RightOperand.ToPositiveBigInteger();
    }

    public override Asn1Object GetIdentity()
    {
        SerializableBase[] items = new SerializableBase[2];
        items[0] = LeftOperand;
        items[1] = RightOperand;
        return new DerSequence(items);
    }
}
