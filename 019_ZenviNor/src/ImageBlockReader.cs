/*
 * Decodes one marked chunk of a PSD stream into a GroupRecord of nested segments. CanRead checks
 * for the same numeric marker that Read then requires.
 */
using System.Collections.Generic;

[StringValue]
internal sealed class ImageBlockReader : PsdDecoder
{
    public override bool CanRead(ZenviNor.StreamContainer a)
    {
        return PsdDecoder.IsMatchAt(a, 1331839346);
    }
    
    public override ContainerSegment Read(ZenviNor.StreamContainer a)
    {
        // The field order is fixed: chunk header, length prefix, a byte-swapped Unicode string, a
        // length-prefixed name, then a big-endian child count.
        CadName b = PsdDecoder.ReadExpectedChunk(a, typeof(GroupRecord), 1331839346);
        int c = PsdDecoder.ReadLengthPrefix(a);
        string d = PsdStreamHelper.ReadSwappedUnicodeStream(a);
        CadName e = new CadName(PsdStreamHelper.ReadLengthPrefixedBytes(a));
        int f = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(a, 4L), 0);
        
        // A negative child count is rejected as invalid data before the loop runs.
        if (f < 0)
        {
            throw new System.IO.InvalidDataException();
        }
        
        List<ContainerSegment> g = new List<ContainerSegment>();
        
        for (int i = 0; i < f; i++)
        {
            ContainerSegment j = ImageHandlerRegistry4.LoadImage(a.Stream);
            
            // When no image handler recognises the next item, it is read as a big-endian Int32 and
            // stored under a default name.
            if (j == null)
            {
                int k = BigEndianConverter.ReadInt32BigEndian(PsdStreamHelper.ReadExactBytes(a, 4L), 0);
                j = new IntegerPayloadRecord(CadName.CreateDefault(), k);
            }
            
            g.Add(j);
        }
        
        GroupRecord h = new GroupRecord(c, b, e, d, g.ToArray());
        return h;
    }
}
