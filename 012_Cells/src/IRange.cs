/// <summary>
/// Contract that gives an int start and an int array of values.
/// </summary>
internal interface IRange
{
    int GetStart();

    int[] GetValues();
}
