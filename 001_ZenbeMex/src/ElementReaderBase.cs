/// <summary>
/// Reads one markup element into a new RecordInfo of type T. Handle creates the element through
/// CreateElement, stores its local name as the note, then walks its attributes and then its
/// children on the current token reader. Subclasses claim attributes and children through the two
/// TryApply hooks. Anything unclaimed falls to fixed handling that sets the title, raises data-loss
/// or formatting-loss warnings, reports an unexpected attribute, or skips the child.
/// </summary>
internal abstract class ElementReaderBase<T> : HandlerRegistry2 where T : RecordInfo
{
    protected ElementReaderBase()
    {
    }

    protected override RecordInfo Handle(DocumentContext3 context)
    {
        // Both names are taken before the reader moves onto attributes, because after that the
        // reader's names refer to the current attribute.
        string localName = context.GetCurrentToken().GetLocalName();
        string name = context.GetCurrentToken().GetName();
        T element = this.CreateElement();
        element.SetNote(localName);
        this.ReadAttributes(context, element, localName, name);
        this.ReadChildren(context, element, localName, name);
        return element;
    }

    protected abstract T CreateElement();

    protected virtual bool TryApplyHeaderAttribute(DocumentContext3 context, T element, string name)
    {
        return false;
    }

    protected virtual bool TryApplyChildAttribute(DocumentContext3 context, T element)
    {
        return false;
    }

    private void ReadAttributes(DocumentContext3 context, T element, string localName, string name)
    {
        TokenReader4 reader = context.GetCurrentToken();
        while (reader.MoveToNextAttribute())
        {
            // A hook that returns true consumes the attribute and bypasses all default handling.
            if (!this.TryApplyHeaderAttribute(context, element, name))
            {
                string attributeName = reader.GetLocalName();
                if (attributeName != null)
                {
                    if (attributeName == StringTable.Get(1247139446))
                    {
                        // This attribute is stored as the title only in one namespace; in any
                        // other namespace it is dropped with a data-loss warning.
                        if (reader.GetNamespace() == StringTable.Get(1247739417))
                        {
                            element.SetTitle(reader.GetValue());
                        }
                        else
                        {
                            context.Warn(ZenbeMex.WarningType.DataLoss, false, name);
                        }
                        continue;
                    }
                    // These attributes are recognised but not stored, and each raises a
                    // formatting-loss warning.
                    if (attributeName == StringTable.Get(1247611996)
                        || attributeName == StringTable.Get(1247742134)
                        || attributeName == StringTable.Get(1247144043)
                        || attributeName == StringTable.Get(1247742101)
                        || attributeName == StringTable.Get(1247742082)
                        || attributeName == StringTable.Get(1247742066)
                        || attributeName == StringTable.Get(1247748454)
                        || attributeName == StringTable.Get(1247742151)
                        || attributeName == StringTable.Get(1247742119)
                        || attributeName == StringTable.Get(1247037779))
                    {
                        context.Warn(ZenbeMex.WarningType.MajorFormattingLoss, false, name);
                        continue;
                    }
                }
                // Reached for an unclaimed attribute that has no local name or is not in the lists
                // above.
                context.ReportUnexpectedAttribute(localName, reader.GetLocalName());
            }
        }
    }

    private void ReadChildren(DocumentContext3 context, T element, string localName, string name)
    {
        TokenReader4 reader = context.GetCurrentToken();
        while (reader.MoveToNextChild(localName))
        {
            if (!this.TryApplyChildAttribute(context, element))
            {
                string childName = reader.GetLocalName();
                // Two named children raise a data-loss warning with true as the second argument,
                // where attributes pass false. Every other unclaimed child is skipped.
                if (childName == StringTable.Get(1247641807) || childName == StringTable.Get(1247748302))
                {
                    context.Warn(ZenbeMex.WarningType.DataLoss, true, name);
                }
                else
                {
                    reader.Skip();
                }
            }
        }
    }
}
