/// <summary>
/// Float operations: transforming an array under a predicate, zero testing, pairwise evaluation,
/// scaling, and four component getters.
/// </summary>
internal interface CurveFilter
{
    void Transform(float[] values, FloatArrayPredicate predicate);
    bool IsZero(float[] values);
    float Evaluate(float first, float second);
    float Scale(float value);
    float GetX();
    float GetY();
    float GetZ();
    float GetW();
}
