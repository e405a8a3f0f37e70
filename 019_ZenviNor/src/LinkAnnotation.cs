/*
 * Writes a link annotation as one record holding fixed entries, its bounds, and an optional
 * action, framed by open and close markers and a footer. The IObjectExporter entry point first
 * loads state into the action from one of two dictionaries chosen by the action's type, then
 * writes as usual.
 */
using System.Collections;

internal sealed class LinkAnnotation : ContextualItem, IObjectExporter
{
    private readonly HyperlinkAction action;
    private readonly FloatRect bounds = FloatRect.Empty;

    internal LinkAnnotation(ConversionContext a, FloatRect b, HyperlinkAction c) : base(a)
    {
        bounds = b;
        action = c;
    }
    public override void Write(OffsetTableWriter a)
    {
        a.WriteRecord(this);
        a.WriteOpenMarker();
        a.WriteEntry(ResourceStrings2.GetString(-922785460), ResourceStrings2.GetString(-922785128));
        a.WriteEntry(ResourceStrings2.GetString(-922785159), ResourceStrings2.GetString(-922784395));
        // The numeric entry 28 is written only when the context is not enabled, and the paired
        // string entry below only when the options are disabled.
        if (!Context.IsEnabled())
        {
            a.WriteEntry(ResourceStrings2.GetString(-922785173), 28);
        }

        a.WriteEntry(ResourceStrings2.GetString(-922785132), bounds);
        if (!Context.GetOptions().GetIsEnabled())
        {
            a.WriteEntry(ResourceStrings2.GetString(-922784391), ResourceStrings2.GetString(-922784433));
        }

        if (action is not null)
        {
            action.Write(a);
        }

        a.WriteCloseMarker();
        a.WriteFooter();
    }
    /// <summary>
    /// The type checks are independent: a KeyedReferenceLoader loads from c and a NavigateAction
    /// from b, and an action that is both loads from both before writing.
    /// </summary>
    void IObjectExporter.Write(OffsetTableWriter a, IDictionary b, IDictionary c)
    {
        if (action is not null)
        {
            if (action as KeyedReferenceLoader is { } loader)
            {
                loader.LoadState(c);
            }

            if (action as NavigateAction is { } navigateAction)
            {
                navigateAction.LoadState(b);
            }
        }

        Write(a);
    }
    /// <summary>
    /// Returns the annotation bounds despite its name.
    /// </summary>
    internal FloatRect GetFormatVersion()
    {
        return bounds;
    }
    internal HyperlinkAction GetNestedWriter()
    {
        return action;
    }
}
