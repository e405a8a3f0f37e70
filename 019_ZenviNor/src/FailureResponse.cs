/*
 * Carries one boolean for a render job, set at construction. Reading always reports success, and
 * serializing writes nothing to the stream.
 */
using System.IO;

internal sealed class FailureResponse : CodecBase3
{
    private bool flag;

    internal FailureResponse(RenderJob job, bool flag) : base(job)
    {
        SetFlag(flag);
    }

    internal bool GetFlag()
    {
        return flag;
    }

    private void SetFlag(bool value)
    {
        flag = value;
    }

    internal override bool TryRead()
    {
        return true;
    }

    public override void Serialize(BufferedStream stream)
    {
    }
}
