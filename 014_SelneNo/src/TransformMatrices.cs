/// <summary>
/// Holds a ushort order and two float matrices, 4x4 and 4x3, marked for serialization. Both
/// matrices start zero-filled, the setters replace the array references without checking their
/// sizes, and the getters return the stored arrays themselves.
/// </summary>
[Configuration(FormatKind.Serializable)]
internal sealed class TransformMatrices
{
    [DefaultConstructor]
    public TransformMatrices()
    {
    }
    
    public ushort GetOrder()
    {
        return this.order;
    }

    public void SetOrder(ushort value)
    {
        this.order = value;
    }

    [Serialized]
    private ushort order;

    public float[,] GetMatrix4x4()
    {
        return this.matrix4x4;
    }

    public void SetMatrix4x4(float[,] value)
    {
        this.matrix4x4 = value;
    }
    [Serialized]
    private float[,] matrix4x4 = new float[4, 4];

    public float[,] GetMatrix4x3()
    {
        return this.matrix4x3;
    }

    public void SetMatrix4x3(float[,] value)
    {
        this.matrix4x3 = value;
    }
    [Serialized]
    private float[,] matrix4x3 = new float[4, 3];

}
