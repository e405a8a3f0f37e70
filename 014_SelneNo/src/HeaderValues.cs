/// <summary>
/// Stores nine independent int values, each with a plain getter and setter, with no validation and
/// a value of zero until set.
/// </summary>
internal sealed class HeaderValues {
    private int firstValue;

    private int secondValue;

    private int thirdValue;

    private int fourthValue;

    /// <summary>
    /// Fields are declared out of numeric order, ninth and eighth before fifth, but each accessor
    /// pairs with the field of the same ordinal name, so the declaration order changes nothing.
    /// </summary>
    private int ninthValue;

    private int eighthValue;

    private int fifthValue;

    private int seventhValue;

    private int sixthValue;

    public int GetFirstValue() {
        return firstValue;
    }

    public void SetFirstValue(int value) {
        firstValue = value;
    }

    public int GetSecondValue() {
        return secondValue;
    }

    public void SetSecondValue(int value) {
        secondValue = value;
    }

    public int GetThirdValue() {
        return thirdValue;
    }

    public void SetThirdValue(int value) {
        thirdValue = value;
    }

    public int GetFourthValue() {
        return fourthValue;
    }

    public void SetFourthValue(int value) {
        fourthValue = value;
    }

    public int GetFifthValue() {
        return fifthValue;
    }

    public void SetFifthValue(int value) {
        fifthValue = value;
    }

    public int GetSixthValue() {
        return sixthValue;
    }

    public void SetSixthValue(int value) {
        sixthValue = value;
    }

    public int GetSeventhValue() {
        return seventhValue;
    }

    public void SetSeventhValue(int value) {
        seventhValue = value;
    }

    public int GetEighthValue() {
        return eighthValue;
    }

    public void SetEighthValue(int value) {
        eighthValue = value;
    }

    public int GetNinthValue() {
        return ninthValue;
    }

    public void SetNinthValue(int value) {
        ninthValue = value;
    }
}
