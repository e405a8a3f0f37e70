/// <summary>
/// Layer info reader that starts disabled and throws CodecException5 from ValidateSignature when
/// Key is not ChunkType2.MAB.
/// </summary>
internal sealed class StateGuard : LayerInfoReader
{
    public StateGuard()
    {
        this.IsEnabled = false;
    }

    protected override void ValidateSignature()
    {
        if (this.Key != ChunkType2.MAB)
        {
            throw new CodecException5();
        }
    }
}
