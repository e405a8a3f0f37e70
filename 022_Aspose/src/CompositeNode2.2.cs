/*
 * Renderer binder node of type And whose children come from HandlerFactory when Bind is called.
 * Bind must run first, because GetChildren and Describe read the list it creates.
 */
using System.Collections.Generic;

internal sealed class CompositeNode2 : IRendererBinder
{
    private List<IRendererBinder> children;
    
    public CompositeNode2() : base()
    {
    }
    
    public AiNodeType NodeType
    {
        get { return AiNodeType.And; }
    }

    public IRendererBinder[] GetChildren()
    {
        return children.ToArray();
    }

    /// <summary>
    /// Each child's text is followed by a separator, the trailing whitespace is trimmed, and the
    /// joined text is wrapped in fixed opening and closing texts.
    /// </summary>
    public string Describe()
    {
        var data = string.Empty;
        for (var i = 0; i < children.Count; ++i)
            data += children[i].Describe() + StringTable.DecodeString(2109491798);
        return StringTable.DecodeString(2109493034) + data.TrimEnd() + StringTable.DecodeString(2109493074);
    }

    public void Bind(TextBase value)
    {
        children = new List<IRendererBinder>(HandlerFactory.CreateHandlers((ArrayObject)(object)value));
    }
}
