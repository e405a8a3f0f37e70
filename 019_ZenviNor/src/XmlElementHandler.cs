/*
 * Turns XmlTextReader events into scope operations on a ScopedValueReader. An element start pushes
 * a named scope holding the element's attributes, plus a handler if one is found for that name,
 * and an element end pops it. Binary blocks go into the innermost scope. Reset takes the
 * document's pending value as the current value, and Initialize clears it.
 */
using System.Xml;

internal sealed class XmlElementHandler : IBinaryWriter2, IXmlLoader2
{
    private ScopedValueReader document;
    private NodeBase5 currentValue;

    public XmlElementHandler(ScopedValueReader document)
    {
        this.document = document;
    }

    public NodeBase5 GetCurrentValue()
    {
        return this.currentValue;
    }

    public void Initialize()
    {
        this.currentValue = null;
    }

    public void Reset()
    {
        this.currentValue = this.document.GetPendingValue();
    }

    public void ReadSection(XmlTextReader xmlReader)
    {
        string name = xmlReader.Name;
        TiffTagWriter2 tag = this.document.FindHandlerByName(name);
        NamedItemRegistry parameters = this.ReadAttributes(xmlReader);
        if (tag != null)
        {
            this.document.PushScope(name, parameters, tag);
        }
        else
        {
            this.document.PushScope(name, parameters);
        }
    }

    /// <summary>
    /// Pops without reading the reader, so each call must pair with an earlier ReadSection.
    /// </summary>
    public void ParseElement(XmlTextReader xmlReader)
    {
        this.document.PopScope();
    }

    public void RemoveEntry(string text)
    {
        this.document.RemoveEntry(text);
    }

    public void WriteBlock(int key, byte[] value)
    {
        this.document.GetScope().AddEntry(key, value);
    }

    private NamedItemRegistry ReadAttributes(XmlTextReader xmlReader)
    {
        var parameters = new NamedItemRegistry();
        while (xmlReader.MoveToNextAttribute())
        {
            TextPair a = new TextPair(xmlReader.LocalName, xmlReader.Value);
            parameters.Register(a);
        }

        // Without moving back, the reader would stay on the last attribute instead of the element
        // the caller expects.
        xmlReader.MoveToElement(); //moves the reader back to the element node.
        return parameters;
    }
}
