/// <summary>
/// Gets and sets margin, padding, gap, offset and indent as floats. Margin also takes an int or a
/// string key with a float, and Padding takes an int key with a float.
/// </summary>
internal interface ILayoutMetrics2
{
    float Margin(int p0, float p1);

    float Padding(int p0, float p1);

    float Margin(string p0, float p1);

    float Margin();

    void Margin(float p0);

    float Padding();

    void Padding(float p0);

    float Gap();

    void Gap(float p0);

    float Offset();

    void Offset(float p0);

    float Indent();

    void Indent(float p0);
}
