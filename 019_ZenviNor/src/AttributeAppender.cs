/*
 * A property bag that stores some properties as XMP-style arrays instead of plain text. SetText
 * sends two specific names to special handling and everything else to the base class. Each Add
 * method wraps its value in a MarkupElement of a fixed array kind (unordered, ordered or
 * alternative) and stores it under a fixed key through SetNested. Overloads that take a
 * HeaderCollection store it as it is under the same key.
 */
using System;

internal sealed class AttributeAppender : PropertyBag2
{
    public override void SetText(string name, string text)
    {
        // A null or empty name is rejected before any lookup, so the comparisons below always see
        // a real name.
        if (string.IsNullOrEmpty(name))
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923410357), ResourceStrings2.GetString(-923410352));
        }

        if (name == ResourceStrings2.GetString(-923410428))
        {
            // This name is stored as a one-item unordered array rather than as plain text.
            MarkupElement item = new MarkupElement(XmpArrayKind.Unordered, new string[] { text });
            SetNested(name, item);
            return;
        }

        if (name == ResourceStrings2.GetString(-923410401))
        {
            SetElfValue(name, text);
            return;
        }

        base.SetText(name, text);
    }

    /// <summary>
    /// AddItem and AddEntry wrap a single string as a one-item alternative array, each under its
    /// own key.
    /// </summary>
    public void AddItem(string value)
    {
        MarkupElement item = new MarkupElement(XmpArrayKind.Alternative);
        item.AddItem(value);
        SetNested(ResourceStrings2.GetString(-923409951), item);
    }

    public void AddItem(HeaderCollection headers)
    {
        SetNested(ResourceStrings2.GetString(-923409951), headers);
    }

    public void AddEntry(string value)
    {
        MarkupElement item = new MarkupElement(XmpArrayKind.Alternative);
        item.AddItem(value);
        SetNested(ResourceStrings2.GetString(-923409934), item);
    }

    public void AddEntry(HeaderCollection headers)
    {
        SetNested(ResourceStrings2.GetString(-923409934), headers);
    }

    public void AddRequired(string value)
    {
        MarkupElement item = new MarkupElement(XmpArrayKind.Unordered);
        item.AddItem(value);
        SetNested(ResourceStrings2.GetString(-923409971), item);
    }

    /// <summary>
    /// Only the array overloads of AddRequired and AddOptionalValue check for null.
    /// AddOptional(string[]) passes null straight to the MarkupElement constructor.
    /// </summary>
    public void AddRequired(string[] values)
    {
        if (values == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923409956));
        }

        MarkupElement item = new MarkupElement(XmpArrayKind.Unordered, values);
        SetNested(ResourceStrings2.GetString(-923409971), item);
    }

    public void AddOptional(string value)
    {
        MarkupElement item = new MarkupElement(XmpArrayKind.Ordered);
        item.AddItem(value);
        SetNested(ResourceStrings2.GetString(-923410015), item);
    }

    public void AddOptional(string[] values)
    {
        MarkupElement item = new MarkupElement(XmpArrayKind.Ordered, values);
        SetNested(ResourceStrings2.GetString(-923410015), item);
    }

    public void AddOptionalValue(string value)
    {
        MarkupElement item = new MarkupElement(XmpArrayKind.Ordered);
        item.AddItem(value);
        SetNested(ResourceStrings2.GetString(-923410000), item);
    }

    public void AddOptionalValue(string[] values)
    {
        if (values == null)
        {
            throw new ArgumentNullException(ResourceStrings2.GetString(-923410035));
        }

        // Unlike AddOptional, the values are added one at a time to an empty ordered array instead
        // of being handed to the constructor.
        MarkupElement item = new MarkupElement(XmpArrayKind.Ordered);
        foreach (string i in values)
        {
            item.AddItem(i);
        }

        SetNested(ResourceStrings2.GetString(-923410000), item);
    }
}
