/// <summary>
/// XML node that accepts child nodes and text and reports whether it is complete.
/// </summary>
internal interface IXmlBuilderStep : IXmlNode
{
    void AddNode(IXmlNode p0);

    string AddText(string p0);

    bool IsComplete();
}
