/*
 * Base for character consumers that need a CodecBase. The constructor rejects a null source with
 * ArgumentNullException. Subclasses supply end detection and per-character Accept.
 */
using System;

internal abstract class StreamHandlerBase2
{
    private CodecBase source;

    internal abstract bool IsAtEnd();

    internal abstract void Accept(char value);

    protected StreamHandlerBase2(CodecBase source)
    {
        if (source == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923306764));
        }

        SetSource(source);
    }

    protected CodecBase GetSource()
    {
        return source;
    }

    protected void SetSource(CodecBase value)
    {
        source = value;
    }
}
