/// <summary>
/// Holds a PrintCommand payload together with the ConvertContext given at construction; both are
/// plain fields with getters and setters and can be replaced later.
/// </summary>
internal class ElementHolder2
{
    protected internal PrintCommand payload;

    protected internal ConvertContext owner;

    public ElementHolder2(ConvertContext context)
    {
        owner = context;
    }

    public PrintCommand GetPayload()
    {
        return payload;
    }

    public void SetPayload(PrintCommand command)
    {
        payload = command;
    }

    public ConvertContext GetOwner()
    {
        return owner;
    }

    public void SetOwner(ConvertContext context)
    {
        owner = context;
    }
}
