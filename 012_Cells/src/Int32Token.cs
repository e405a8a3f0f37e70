using System;

internal sealed class Int32Token : RecordBase3
{
    internal Int32Token(int algId)
    {
        cagp = 382;
        cago = new byte[4];
        Array.Copy(BitConverter.GetBytes(algId), 0, cago, 0, 4);
    }
}
