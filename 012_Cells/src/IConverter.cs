/// <summary>
/// Contract that converts a double to an int and an int back to a double.
/// </summary>
internal interface IConverter
{
    int ToInt(double r);

    double ToDouble(int i);
}
