/// <summary>
/// Holds a target object and a BsonType fixed at construction; Evaluate returns that type and
/// GetTarget returns the target.
/// </summary>
internal class Binding : NodeBase
{
    private readonly object target;
    private readonly BsonType type;

    public Binding(object target, BsonType type)
    {
        this.target = target;
        this.type = type;
    }

    public object GetTarget()
    {
        return target;
    }

    public override BsonType Evaluate()
    {
        return type;
    }
}
