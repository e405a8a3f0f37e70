/// <summary>
/// Apply makes a fixed sequence of calls on the target: bfek with "TagName", then bfeo, then three
/// bfeq pairs, where the third value is "Prefix" plus the stored value, and finally bfep. The
/// factory methods differ only in that stored value.
/// </summary>
internal sealed class GeneratorTag : SlideAction
{
    private readonly string value;

    public GeneratorTag(string value)
    {
        this.value = value;
    }

    public override void Apply(ActionTarget target)
    {
        target.bfek("TagName");
        target.bfeo();
        target.bfeq("Attribute1", "Value1");
        target.bfeq("Attribute2", "Value2");
        target.bfeq("Attribute3", "Prefix" + this.value);
        target.bfep();
    }

    public static GeneratorTag CreateBasic()
    {
        return new GeneratorTag("Basic");
    }

    public static GeneratorTag CreateExtended()
    {
        return new GeneratorTag("Extended");
    }

    public static GeneratorTag CreateMinimal()
    {
        return new GeneratorTag("Minimal");
    }

    public static GeneratorTag CreateFull()
    {
        return new GeneratorTag("Full");
    }

    public static GeneratorTag CreateCustom()
    {
        return new GeneratorTag("Custom");
    }
}
