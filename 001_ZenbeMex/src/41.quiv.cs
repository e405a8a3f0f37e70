/*
 * Gets and sets a byte array and returns an IByteReader.
 */
using ZenbeMex;
using ZenbeMex.Drawing;

internal interface IByteHolder
{
    byte[] Data();

    void Data(byte[] p0);

    IByteReader Reader();
}
