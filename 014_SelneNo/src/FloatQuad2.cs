/// <summary>
/// Mutable value type holding four floats, with a getter and setter for each and a Zero factory
/// that returns all zeros. Being a struct, it is copied on assignment, so a setter called on a copy
/// leaves the value it was copied from unchanged.
/// </summary>
internal struct FloatQuad2
{
    private float first;

    private float second;

    private float third;

    private float fourth;

    public FloatQuad2(float first, float second, float third, float fourth)
    {
        this.first = first;
        this.second = second;
        this.third = third;
        this.fourth = fourth;
    }

    public static FloatQuad2 Zero()
    {
        return new FloatQuad2(0f, 0f, 0f, 0f);
    }

    public float GetFirstValue()
    {
        return this.first;
    }

    public void SetFirstValue(float value)
    {
        this.first = value;
    }

    public float GetSecondValue()
    {
        return this.second;
    }

    public void SetSecondValue(float value)
    {
        this.second = value;
    }

    public float GetThirdValue()
    {
        return this.third;
    }

    public void SetThirdValue(float value)
    {
        this.third = value;
    }

    public float GetFourthValue()
    {
        return this.fourth;
    }

    public void SetFourthValue(float value)
    {
        this.fourth = value;
    }
}
