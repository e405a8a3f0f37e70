/// <summary>
/// Renderable node holding a single string value.
/// </summary>
internal sealed class NamedNode : IRenderable, IStringProperty
{
    private string value;

    public string GetValue()
    {
        return this.value;
    }

    public void SetValue(string value)
    {
        this.value = value;
    }

    public bool IsRendered()
    {
        return string.IsNullOrEmpty(this.GetValue());
    }

    /// <summary>
    /// A null visitor does nothing. If the visitor rejects the node as a renderable, the string
    /// property is not visited.
    /// </summary>
    public void Render(IVisitor3 visitor)
    {
        if (visitor == null)
        {
            return;
        }

        if (!visitor.Visit((IRenderable)this))
        {
            return;
        }

        ((IVisitor2)visitor).Visit((IStringProperty)this);
    }

    public void Render(IElementContainer container)
    {
        if (container == null)
        {
            return;
        }

        // The node is added to the container first, and only then does the container, cast to
        // IEntityVisitor3, visit it.
        container.Add((IRenderable)this);
        ((IEntityVisitor3)container).Visit31(this);
    }
}
