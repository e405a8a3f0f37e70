using ZenbeMex.XAttr;

internal abstract class XmlNodeProcessor
{
    [LinkAttribute]
    protected ElementSink Sink;

    internal abstract void Visit(DocumentWriter3 writer);

    protected XmlNodeProcessor()
    {
    }

    internal void SetSink(ElementSink sink)
    {
        Sink = sink;
    }

    /// <summary>
    /// Reads the child elements of the current node and passes each one to the sink.
    /// </summary>
    protected void ReadChildren(DocumentWriter3 writer)
    {
        // Mark the element that is holding us. When come back here make sure we are in the same position.
        ReaderBase2 reader = writer.akhr();
        reader.MoveToElement();
        string elementName = reader.GetLocalName();
        // Depth is recorded so that a nested element with the same local name cannot end the loop.
        // Only the end tag at this depth matches.
        int startDepth = reader.GetReader().Depth;

        System.Xml.XmlTextReader xmlReader = reader.GetReader();
        while (true)
        {
            // Only read in or out if we are into another element.
            if (reader.bcub(elementName) || (xmlReader.Depth != startDepth && MoveToNextElement(xmlReader, elementName, startDepth)))
            {
                Sink.duhm(writer);
                continue;
            }

            break;
        }
    }

    /// <summary>
    /// Moves to the next element and returns false once the end of the given element is reached.
    /// </summary>
    private bool MoveToNextElement(System.Xml.XmlTextReader xmlReader, string elementName, int depth)
    {
        xmlReader.MoveToElement();

        while (xmlReader.Read())
        {
            switch (xmlReader.NodeType)
            {
                case System.Xml.XmlNodeType.Element:
                    {
                        // Carry on into this node.
                        return true;
                    }
                case System.Xml.XmlNodeType.EndElement:
                    {
                        // Check element is ours
                        if (xmlReader.LocalName == elementName && xmlReader.Depth == depth)
                        {
                            // Returning false here stops ReadChildren and leaves the reader on the
                            // parent's end tag.
                            return false;
                        }

                        break;
                    }
            }
        }

        // Running out of input also ends the loop, rather than throwing.
        return false;
    }
}
