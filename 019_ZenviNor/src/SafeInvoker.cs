/*
 * Base for pattern nodes whose settings must carry a payload. Any failure during matching is
 * rethrown as a MetadataException that names the node type and its label and keeps the original
 * exception as the inner one.
 */
using System;

internal abstract class SafeInvoker : PatternNode
{
    private BufferSettings settings;

    protected SafeInvoker(BufferSettings settings, SafeInvoker parent)
        : base(parent, settings.GetPayload())
    {
        this.settings = settings;
        // This check runs only after the base constructor has already received the payload.
        if (settings.GetPayload() == null)
        {
            throw new MetadataException(string.Format(ResourceStrings2.GetString(-923711572), this.GetType().Name));
        }
    }

    public BufferSettings GetSource()
    {
        return this.settings;
    }

    public override void Match(int position, out int result)
    {
        try
        {
            base.Match(position, out result);
        }
        catch (Exception ex)
        {
            throw new MetadataException(
                string.Format(ResourceStrings2.GetString(-923711626), string.Concat(this.GetType().Name, new EmptyNameProvider().GetLabel(this))),
                ex);
        }
    }
}
