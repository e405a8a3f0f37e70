/// <summary>
/// Binary-serializable set of style values: an opacity float, five byte settings (colour index,
/// weight, style, layer, mode) and three float arrays for origin, direction and offset, every field
/// marked with SerializedAttribute. The accessors read and write the fields directly, with no
/// range, null or length checks.
/// </summary>
[ConfigurationAttribute(FormatKind.Binary)]
internal sealed class StyleParameters2
{
    [SerializedAttribute]
    private float opacity;

    [SerializedAttribute]
    private byte colorIndex;

    [SerializedAttribute]
    private byte weight;

    [SerializedAttribute]
    private byte style;

    [SerializedAttribute]
    private byte layer;

    [SerializedAttribute]
    private byte mode;

    [SerializedAttribute]
    private float[] origin;

    [SerializedAttribute]
    private float[] direction;

    [SerializedAttribute]
    private float[] offset;

    // 构造函数
    [DefaultConstructorAttribute]
    public StyleParameters2()
    {
        // The parameterless constructor makes each vector a zeroed three-element array; the
        // scalars start at zero, so opacity stays 0 until it is set.
        this.origin = new float[3];
        this.direction = new float[3];
        this.offset = new float[3];
    }

    // 返回数组 origin
    public float[] GetOrigin()
    {
        // Getters return the stored array itself, not a copy, so writing into it changes this
        // object; the setters likewise keep the caller's array and accept null or any length.
        return this.origin;
    }

    // 设置数组 origin
    public void SetOrigin(float[] a)
    {
        this.origin = a;
    }

    // 返回数组 direction
    public float[] GetDirection()
    {
        return this.direction;
    }

    // 设置数组 direction
    public void SetDirection(float[] a)
    {
        this.direction = a;
    }

    // 返回数组 offset
    public float[] GetOffset()
    {
        return this.offset;
    }

    // 设置数组 offset
    public void SetOffset(float[] a)
    {
        this.offset = a;
    }

    // 返回字段 opacity
    public float GetOpacity()
    {
        return this.opacity;
    }

    // 设置字段 opacity
    public void SetOpacity(float a)
    {
        this.opacity = a;
    }

    // 返回字段 colorIndex
    public byte GetColorIndex()
    {
        return this.colorIndex;
    }

    // 设置字段 colorIndex
    public void SetColorIndex(byte a)
    {
        this.colorIndex = a;
    }

    // 返回字段 weight
    public byte GetWeight()
    {
        return this.weight;
    }

    // 设置字段 weight
    public void SetWeight(byte a)
    {
        this.weight = a;
    }

    // 返回字段 style
    public byte GetStyle()
    {
        return this.style;
    }

    // 设置字段 style
    public void SetStyle(byte a)
    {
        this.style = a;
    }

    // 返回字段 layer
    public byte GetLayer()
    {
        return this.layer;
    }

    // 设置字段 layer
    public void SetLayer(byte a)
    {
        this.layer = a;
    }

    // 返回字段 mode
    public byte GetMode()
    {
        return this.mode;
    }

    // 设置字段 mode
    public void SetMode(byte a)
    {
        this.mode = a;
    }
}
