/// <summary>
/// Abstract base that stores the codec kind passed at construction and returns it from GetValue.
/// </summary>
internal abstract class ImageOperation
{
    private CodecKind2 codecKind;
    protected internal ImageOperation(CodecKind2 a)
    {
        SetCodecKind(a);
    }

    public CodecKind2 GetValue()
    {
        return codecKind;
    }
    private void SetCodecKind(CodecKind2 a)
    {
        codecKind = a;
    }
}
