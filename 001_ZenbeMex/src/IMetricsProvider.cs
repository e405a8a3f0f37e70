/// <summary>
/// Per-index start and end positions and a named-size sum, each for a given size, plus get-set
/// pairs for scale, spacing, leading, ascent and descent.
/// </summary>
internal interface IMetricsProvider
{
    float ComputeIndexStart(int index, float size);

    float ComputeIndexEnd(int index, float size);

    float SumNamedSizes(string name, float size);

    float GetScale();

    void SetScale(float scale);

    float GetSpacing();

    void SetSpacing(float spacing);

    float GetLeading();

    void SetLeading(float leading);

    float GetAscent();

    void SetAscent(float ascent);

    float GetDescent();

    void SetDescent(float descent);
}
