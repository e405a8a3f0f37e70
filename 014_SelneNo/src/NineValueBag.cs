/// <summary>
/// Holds nine independent integer values, each with a plain getter and setter. The setters do no
/// validation, so any int including negatives is accepted, and every value starts at 0. No setter
/// touches another value. The accessor pairs are declared out of numeric order, so find them by
/// name rather than by position.
/// </summary>
internal sealed class NineValueBag
{
    private int valueOne;

    private int valueTwo;

    private int valueThree;

    private int valueFour;

    private int valueFive;

    private int valueSix;

    private int valueSeven;

    private int valueEight;

    private int valueNine;

    public int GetValueOne() => valueOne;

    public void SetValueOne(int value)
    {
        valueOne = value;
    }

    public int GetValueTwo() => valueTwo;

    public void SetValueTwo(int value)
    {
        valueTwo = value;
    }

    public int GetValueThree() => valueThree;

    public void SetValueThree(int value)
    {
        valueThree = value;
    }

    public int GetValueFour() => valueFour;

    public void SetValueFour(int value)
    {
        valueFour = value;
    }

    public int GetValueSeven() => valueSeven;

    public void SetValueSeven(int value)
    {
        valueSeven = value;
    }

    public int GetValueNine() => valueNine;

    public void SetValueNine(int value)
    {
        valueNine = value;
    }

    public int GetValueEight() => valueEight;

    public void SetValueEight(int value)
    {
        valueEight = value;
    }

    public int GetValueSix() => valueSix;

    public void SetValueSix(int value)
    {
        valueSix = value;
    }

    public int GetValueFive() => valueFive;

    public void SetValueFive(int value)
    {
        valueFive = value;
    }
}
