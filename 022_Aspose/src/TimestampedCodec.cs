/*
 * Abstract codec base holding a fixed limit, a timestamp and composite state; each subclass must
 * implement both IsApplicable overloads.
 */
using System;

internal abstract class TimestampedCodec : CodecBase
{
    private readonly int limit = 0x82;
    protected System.DateTime lastModified;
    protected CompositeState context;
    public abstract bool IsApplicable(CompositeState state, CodecInput input);
    public abstract bool IsApplicable(CodecInput input, CompositeState state, ref CodecOutput output);

    protected TimestampedCodec()
    {
    }
}
