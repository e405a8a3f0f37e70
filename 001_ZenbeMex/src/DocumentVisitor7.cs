/// <summary>
/// Abstract base for visitors that hold a name and a flag fixed at construction. Its abgk and bobw
/// hooks for tables, rows, cell formats, documents and shapes do nothing by default. The hook
/// taking a RenderContext returns its input unchanged. Subclasses must implement ProcessNodes, and
/// ProcessSingleNode wraps one ValueKind3 in a one-element ArgumentList3 before forwarding both
/// options to it.
/// </summary>
abstract internal class DocumentVisitor7
{
    private readonly string name;

    private readonly bool flag;

    protected DocumentVisitor7(string name, bool flag) : base()
    {
        this.name = name;
        this.flag = flag;
    }

    internal virtual EvalResult abgk(EvalResult result, RenderContext context)
    {
        return result;
    }

    internal virtual void abgk(EvalResult result, ZenbeMex.Tables.Table table)
    {
    }

    internal virtual void abgk(EvalResult result, ZenbeMex.Tables.Row row)
    {
    }

    internal virtual void abgk(EvalResult result, ZenbeMex.Tables.CellFormat cellFormat)
    {
    }

    internal virtual void abgk(EvalResult result, ZenbeMex.Document document)
    {
    }

    internal virtual void abgk(EvalResult result, ZenbeMex.Drawing.Shape shape)
    {
    }

    internal virtual void bobw(EvalResult result, ZenbeMex.Drawing.Shape shape)
    {
    }

    internal string GetName()
    {
        return name;
    }

    internal bool GetFlag()
    {
        return flag;
    }

    internal PropertyBag5 ProcessSingleNode(ValueKind3 kind, bool option1, bool option2)
    {
        return ProcessNodes(new ArgumentList3(new ValueKind3[] { kind }), option1, option2);
    }

    /// <summary>
    /// Returns null unless a subclass overrides it, so callers must handle a missing result node.
    /// </summary>
    internal virtual EvalResult GetResultNode()
    {
        return null;
    }

    internal abstract PropertyBag5 ProcessNodes(ArgumentList3 arguments, bool option1, bool option2);
}
