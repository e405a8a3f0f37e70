/// <summary>
/// Contract with a label, float factors, and scaling by a float or by two ints.
/// </summary>
internal interface IScalable
{
    string GetLabel();

    IScalable Scale(float samples);

    float GetFactor();

    float Scale(int d1, int d2);

    float GetFactor(int d1, int d2);
}
