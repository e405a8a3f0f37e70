/*
 * Builds a node list from one container element by reading its children in order and picking a
 * reader for each child by its element name. Four child names map to long, double, string and int
 * nodes. Any other child name goes to the unexpected-element warning and adds nothing. Each typed
 * reader stores the element's value attribute, using a default when it is missing. It then hands
 * the element's own children to the shared child parser and appends every block that comes back.
 * The parser instance only carries the reader and fixer, so all the typed readers share one source
 * and advance it in document order.
 */
using System;

using System.Text;

internal sealed class NodeListParser : DrawingMlHelper
{
	#region Fields

    private readonly WordsFieldReader reader_;
    private readonly CompatibilityFixer fixer_;

    #endregion

    #region Constructors

    private NodeListParser(WordsFieldReader reader, CompatibilityFixer fixer)
    {
        reader_ = reader;
        fixer_ = fixer;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Reads a list of typed value nodes from the current element.
    /// </summary>
    internal static NodeList ParseItems(WordsFieldReader reader, CompatibilityFixer fixer)
    {
        // A different current element gives null, not an empty list, so callers must check for
        // null.
        if (reader.GetElementName() != StringTable.Get(1247103895))
            return null;

        NodeListParser parser = new NodeListParser(reader, fixer);

        NodeList items = new NodeList();
        // Each pass puts the reader on the next child of the container element named here, so the
        // branches below see the child's name.
        while (reader.ReadNextChild(StringTable.Get(1247103895)))
        {
            string name = reader.GetElementName();
            if (name == StringTable.Get(1247598631))
                items.Add(parser.ReadLongNode());
            else if (name == StringTable.Get(1247598651))
                items.Add(parser.ReadDoubleNode());
            else if (name == StringTable.Get(1247598645))
                items.Add(parser.ReadStringNode());
            else if (name == StringTable.Get(1247598692))
                items.Add(parser.ReadIntNode());
            else
                DrawingMlHelper.FinishUnexpectedWarning(reader);
        }

        return items;
    }

    /// <summary>
    /// Reads an integer node.
    /// </summary>
    private IntNode ReadIntNode()
    {
        IntNode node = new IntNode();

        // A missing attribute gives 0. The same default is used by the double and long readers.
        node.SetValue(reader_.ReadAttribute(StringTable.Get(1247604588), 0));

        ReadChildren(node);

        return node;
    }

    /// <summary>
    /// Reads a string node.
    /// </summary>
    private StringNode ReadStringNode()
    {
        StringNode node = new StringNode();

        // A missing attribute gives an empty string, which still passes through the text converter
        // before it is stored.
        string value = reader_.ReadAttribute(StringTable.Get(1247604588), string.Empty);

        node.SetValue(TextConverter.Convert(value));

        ReadChildren(node);

        return node;
    }

    /// <summary>
    /// Reads a number node.
    /// </summary>
    private DoubleNode ReadDoubleNode()
    {
        DoubleNode node = new DoubleNode();

        node.SetValue(reader_.ReadAttribute(StringTable.Get(1247604588), 0));

        ReadChildren(node);

        return node;
    }

    /// <summary>
    /// Reads a long number node.
    /// </summary>
    private LongNode2 ReadLongNode()
    {
        LongNode2 node = new LongNode2();

        node.SetValue(reader_.ReadAttribute(StringTable.Get(1247604588), 0));

        ReadChildren(node);

        return node;
    }

    /// <summary>
    /// Reads the child blocks of the current element into the given node.
    /// </summary>
    private void ReadChildren(ParentNode parent)
    {
        // The name is taken before the loop because reading children moves the reader to other
        // elements. The loop needs it to stay inside this element.
        string tag = reader_.GetElementName();

        while (reader_.ReadNextChild(tag))
        {
            Block2 s = ChildParser.Parse(reader_, fixer_);

            // A null result from the child parser is skipped, so children it does not turn into a
            // block leave the node unchanged.
            if (s != null)
                parent.AppendChild(s);
        }
    }

    #endregion
}
