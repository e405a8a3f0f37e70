/// <summary>
/// A node carrying only a BSON type. The private constructor limits instances to the two shared
/// ones for Null and Undefined.
/// </summary>
internal sealed class PrimitiveValue : NodeBase
{
    private readonly BsonType type;
    private PrimitiveValue(BsonType type)
    {
        this.type = type;
    }
    public static readonly NodeBase NullValue = new PrimitiveValue(BsonType.Null);
    public static readonly NodeBase UndefinedValue = new PrimitiveValue(BsonType.Undefined);
    [System.Runtime.CompilerServices.SpecialName]
    public override BsonType Evaluate()
    {
        return type;
    }
}
