/// <summary>
/// Float value with settable scale, offset, factor and threshold; SetAt, SetScaled and SetNamed
/// each take an index or a name with a float and return a float.
/// </summary>
internal interface IFloatAccessor
{
    float SetAt(int p0, float p1);

    float SetScaled(int p0, float p1);

    float SetNamed(string p0, float p1);

    float Value();

    void SetValue(float p0);

    float Scale();

    void SetScale(float p0);

    float Offset();

    void SetOffset(float p0);

    float Factor();

    void SetFactor(float p0);

    float Threshold();

    void SetThreshold(float p0);
}
