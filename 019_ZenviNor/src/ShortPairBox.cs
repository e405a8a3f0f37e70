/*
 * A shape record that carries two 16-bit signed values, each read and written through its own
 * getter and setter with no checks, so any short value, negatives included, is stored as given.
 */
using System.Security.Policy;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Security;
using System.Security.Cryptography;


internal sealed class ShortPairBox : ShapeRecord5
{
    private short firstValue;
    private short secondValue;

    internal short GetFirstValue()
    {
        ShortPairBox self = this;
        return self.firstValue;
    }

    internal void SetFirstValue(short value)
    {
        firstValue = value;
    }

    internal short GetSecondValue()
    {
        ShortPairBox self = this;
        return self.secondValue;
    }

    internal void SetSecondValue(short value)
    {
        secondValue = value;
    }
}
