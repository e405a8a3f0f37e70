/*
 * When a document builder calls ajwe, inserts a new field start of the stored field type at the
 * builder's position and keeps that node for later lookup.
 */
using ZenbeMex;
using ZenbeMex.Fields;

internal sealed class FieldBuilder : IBuilderConfigurer
{
    private FieldStart startNode;
    private readonly FieldType fieldType;

    internal FieldBuilder(FieldType type)
    {
        fieldType = type;
    }

    /// <summary>
    /// Returns null until ajwe has run.
    /// </summary>
    internal FieldStart GetStartNode()
    {
        return startNode;
    }

    private void SetStartNode(FieldStart node)
    {
        startNode = node;
    }

    void IBuilderConfigurer.ajwe(DocumentBuilder builder)
    {
        SetStartNode(new FieldStart(builder.Document, new FontProperties(), fieldType));
        builder.InsertNode(GetStartNode());
    }
}
