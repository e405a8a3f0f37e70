/*
 * Named wrapper that pairs a message with a required ValueFormatter, and ToString formats both
 * into one line. A null formatter throws ArgumentNullException at construction.
 */
using System;

internal sealed class ObjectDescription : NamedBase
{
    private readonly ValueFormatter image;
    public ObjectDescription(string msg, ValueFormatter eldeTix)
        : base(msg)
    {
        if (eldeTix == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923678336));
        }

        image = eldeTix;
    }

    public override string ToString()
    {
        return string.Format("Exception message: {0}. CAD Image: {1}", GetName(), image);
    }
}
