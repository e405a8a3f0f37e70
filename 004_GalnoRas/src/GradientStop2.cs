/// <summary>
/// A mutable gradient stop holding a color, ArgbColor3.Empty by default, and a weight, 0 by
/// default. AreEqual treats two nulls or the same instance as equal and a single null as unequal;
/// otherwise it compares colors with ArgbColor3.IsEqual and weights with FloatComparer.aswe.
/// </summary>
internal sealed class GradientStop2
{
    private float weight;
    private ArgbColor3 color = ArgbColor3.Empty;


    public GradientStop2()
    {
    }

    public GradientStop2(ArgbColor3 color, float weight)
    {
        this.color = color;
        this.weight = weight;
    }

    public ArgbColor3 Color() => this.color;

    public void Color(ArgbColor3 value)
    {
        this.color = value;
    }

    public float Weight() => this.weight;

    public void Weight(float value)
    {
        this.weight = value;
    }

    public static bool AreEqual(GradientStop2 first, GradientStop2 second)
    {
        if ((object)first == (object)second)
            return true;
        if (first == null || second == null)
            return false;
        return ArgbColor3.IsEqual(first.Color(), second.Color()) && FloatComparer.aswe(first.Weight(), second.Weight());
    }
}
