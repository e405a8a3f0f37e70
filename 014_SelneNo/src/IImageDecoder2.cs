/// <summary>
/// Image decoder in which Decode returns the ImageBase, while TryDecode, given the same stream and
/// options, returns only a bool.
/// </summary>
[Label]
internal interface IImageDecoder2
{
    ImageBase Decode(SelneNo.StreamContainer stream, RenderOptions3 options);
    bool TryDecode(SelneNo.StreamContainer stream, RenderOptions3 options);
}
