/// <summary>
/// Holds one ShapeGeometry3 value with a plain getter and setter on top of RecordPayload.
/// </summary>
internal sealed class ValueHolder6 : RecordPayload
{
    private ShapeGeometry3 value;

    public ShapeGeometry3 GetValue()
    {
        return this.value;
    }

    public void SetValue(ShapeGeometry3 newValue)
    {
        this.value = newValue;
    }
}
