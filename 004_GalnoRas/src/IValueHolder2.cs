/// <summary>
/// Holds a settable object value and tag, with float, double, decimal, string, formatted and
/// byte-array views.
/// </summary>
internal interface IValueHolder2
{
    object Value();

    void SetValue(object p0);

    object Tag();

    void SetTag(object p0);

    float FloatValue();

    double DoubleValue();

    decimal DecimalValue();

    string ToString();

    string Format(string p0);

    System.Byte[] ToBytes();
}
