/// <summary>
/// Combines the names of two operands.
/// </summary>
internal sealed class CombinedNameProvider : CompositeNode2
{
    public override int GetVersion()
    {
        return 11;
    }

    public override string GetLocation()
    {
        // Joins the first and second operands' locations with a separator text from the resource
        // table.
        return this.GetFirstOperand().GetLocation() + ResourceStrings2.GetString(-923506517) + this.GetSecondOperand().GetLocation();
    }

    public override bool Verify(IDrawingDocument document, string name)
    {
        var parent = document.GetParent() as IDrawingDocument;
        if (parent == null)
        {
            return false;
        }

        if (parent.GetStyle() == NodeKind.Element)
        {
            // With an Element parent, the first operand is checked against that parent with no
            // name and the second against this document with the given name; both must pass.
            return this.GetFirstOperand().Verify(parent, null) && this.GetSecondOperand().Verify(document, name);
        }

        return false;
    }
}
