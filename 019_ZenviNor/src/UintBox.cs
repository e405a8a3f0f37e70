/*
 * A shape record holding one unsigned 32-bit value behind a getter and a setter that store and
 * return it unchanged.
 */
using System.Security.Policy;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Security;
using System.Security.Cryptography;


internal sealed class UintBox : ShapeRecord5
{
    private uint uintValue;

    internal uint GetUintValue()
    {
        UintBox self = this;
        return self.uintValue;
    }

    internal void SetUintValue(uint value)
    {
        uintValue = value;
    }
}
