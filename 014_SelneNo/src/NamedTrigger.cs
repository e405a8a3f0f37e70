/// <summary>
/// Ties a name and an element to a handler: IsResolved reports whether the element contains the
/// name, and Invoke runs the handler. The public constructor rejects a null or empty name and a
/// null element or handler.
/// </summary>
[Configuration(FormatKind.Serialized)]
internal sealed class NamedTrigger
{
    [Serialized]
    private string name;
    [Serialized]
    private ElementBase2 element;
    [Serialized]
    private IStartHandler handler;
    public NamedTrigger(string name, ElementBase2 element, IStartHandler handler)
    {
        if (string.IsNullOrEmpty(name))
        {
            throw new global::System.ArgumentException(StringTable.GetString(1522692970));
        }

        if (element == null)
        {
            throw new global::System.ArgumentNullException(StringTable.GetString(1522691398));
        }

        if (handler == null)
        {
            throw new global::System.ArgumentNullException(StringTable.GetString(1522691403));
        }

        this.name = name;
        this.element = element;
        this.handler = handler;
        return ;
    }

    [DefaultConstructor]
    private NamedTrigger()
    {
    }

    public bool IsResolved()
    {
        return element.ContainsName(name);
    }

    public void Invoke()
    {
        handler.Invoke();
        return ;
    }
}
