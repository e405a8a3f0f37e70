/// <summary>
/// On construction, registers itself under a decoded key and adds ten entries in a fixed order,
/// each under that same key. Last, it passes DxfEntityType.POLYLINE to axab, after all entries are
/// in place.
/// </summary>
[Tag]
internal sealed class PolylineCommandSet : BoundedShape
{
    public PolylineCommandSet()
    {
        __n47c8598d90d156c950b771d7().__n22cee2765f3af1ea4e8b239e(StringDecoder.DecodeString(312960782), this);
        AddEntry(StringDecoder.DecodeString(312960782), celq);
        AddEntry(StringDecoder.DecodeString(312960782), celz);
        AddEntry(StringDecoder.DecodeString(312960782), cels);
        AddEntry(StringDecoder.DecodeString(312960782), celv);
        AddEntry(StringDecoder.DecodeString(312960782), celr);
        AddEntry(StringDecoder.DecodeString(312960782), celt);
        AddEntry(StringDecoder.DecodeString(312960782), celu);
        AddEntry(StringDecoder.DecodeString(312960782), celw);
        AddEntry(StringDecoder.DecodeString(312960782), celx);
        AddEntry(StringDecoder.DecodeString(312960782), cely);
        axab(DxfEntityType.POLYLINE);
    }
}
