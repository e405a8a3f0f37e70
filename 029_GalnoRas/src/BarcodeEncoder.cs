/*
 * Supplies an InstanceLocator with what it needs for BarcodeGenerator: the constructor looks up
 * that type's constructor, key data comes from GetKeyData, and EncodeText turns text into bytes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aspose.BarCode.Generation;

internal sealed class BarcodeEncoder : InstanceLocator<BarcodeEncoder>
{
    public BarcodeEncoder() 
    {
        FindInstanceConstructor<BarcodeGenerator>();
    }

    protected override long[] GetKeyData()
    {
        // Returns four values in order, each the sum of two adjacent entries of the eight-entry
        // array.
        List<long> parts = new List<long>();
        long[] keyParts = new long[] { 0L, 0L, 0L, 0L, 0L, 0L, 0L, 0L };
        long first = (keyParts[0] + keyParts[1]);
        long second = (keyParts[2] + keyParts[3]);
        long third = (keyParts[4] + keyParts[5]);
        long fourth = (keyParts[6] + keyParts[7]);
        parts.Add(first);
        parts.Add(second);
        parts.Add(third);
        parts.Add(fourth);
        return parts.ToArray();
    }
    internal override byte[] EncodeText(String text)
    {
        // Passes the fixed 0x71 and the text to the base XorEncode and returns its bytes as they
        // are.
        return XorEncode(0x71, text);
    }
}
