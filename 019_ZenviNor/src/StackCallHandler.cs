using System;

/// <summary>
/// Applies the converter on top of the stack to the value below it
/// </summary>
internal sealed class StackCallHandler : NamedReference
{
    internal override void Accept(DocumentReader3 reader)
    {
        if (reader == null)
            return;

        TypedValue argument = reader.PopItem();
        TypedValue target = reader.PopItem();
        IConverter3 converter = target as IConverter3;
        if (converter != null)
        {
            reader.PushItem(converter.Convert(argument));
            return;
        }
        // Both items have been popped already when this throws.
        throw new Exception(ResourceStrings2.GetString(-923435377));
    }
}
