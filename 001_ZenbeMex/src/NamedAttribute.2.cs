/// <summary>
/// Base for an attribute with a fixed name; subclasses supply the value, and WriteAttribute passes
/// the name and the value to the sih writer's dxxl.
/// </summary>
internal abstract class NamedAttribute
{
    internal abstract string GetValue();

    protected NamedAttribute(string d)
    {
        this.name = d;
    }

    internal virtual void WriteAttribute(sih d)
    {
        d.dxxl(this.GetAttributeName(), this.GetValue());
    }

    internal string GetAttributeName()
    {
        return this.name;
    }

    private readonly string name;
}
