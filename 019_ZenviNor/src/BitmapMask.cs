/// <summary>
/// Holds a bit mask of Width by Height and turns it into a pattern fill. CreateColor builds a
/// Color5 of kind Pattern whose ImageBlock3 gets the mask bytes, rotation and skew from Position's
/// X and Y, an X offset from Weight, the Transform, and a compressed flag from IsVisible. When
/// IsInverted is set, InvertMaskBits first expands the bytes with BitConverterUtil.ToBitArray to
/// one value per bit. It then flips each value, so 1 becomes 0 and any other value becomes 1, and
/// repacks the result using Width and Height. The MaskData field is never reassigned by this.
/// BitDepth, InvertMask and the apply-mask flag are only stored and returned by their accessors
/// here.
/// </summary>
internal class BitmapMask : ElementBase4
{
    internal int BitDepth;

    internal int Width;

    internal int Height;

    internal byte[] MaskData;

    internal bool InvertMask;

    private bool applyMask;

    public BitmapMask(EntityColor a, int b)
        : base(a)
    {
        BitDepth = b;
    }

    public BitmapMask(EntityColor a, int b, int c, int g)
        : base(a)
    {
        BitDepth = b;
        Width = c;
        Height = g;
    }

    public BitmapMask(EntityColor a, int b, int c, int g, byte[] i)
        : this(a, b, c, g)
    {
        MaskData = i;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override Color5 CreateColor()
    {
        Color5 color = new Color5();
        color.SetKind(ColorModel3.Pattern);
        byte[] array = MaskData;
        if (IsInverted)
        {
            array = InvertMaskBits(MaskData);
        }
        ImageBlock3 value = new ImageBlock3(Width, Height, array);
        value.SetRotation(Position.GetX());
        value.SetSkew(Position.GetY());
        value.SetOffsetX(Weight);
        value.SetTransform(Transform);
        value.SetIsCompressed(IsVisible);
        color.SetFillPattern(value);
        return color;
    }

    public virtual int GetBitDepth()
    {
        return BitDepth;
    }

    public virtual void SetBitDepth(int a)
    {
        BitDepth = a;
    }

    public virtual int GetWidth()
    {
        return Width;
    }

    public virtual void SetWidth(int a)
    {
        Width = a;
    }

    public virtual int GetHeight()
    {
        return Height;
    }

    public virtual void SetHeight(int a)
    {
        Height = a;
    }

    public virtual byte[] GetMaskData()
    {
        return MaskData;
    }

    public virtual void SetMaskData(byte[] a)
    {
        MaskData = a;
    }

    public virtual bool GetInvertMask()
    {
        return InvertMask;
    }

    public virtual void SetInvertMask(bool a)
    {
        InvertMask = a;
    }

    public virtual bool GetApplyMask()
    {
        return applyMask;
    }

    public virtual void SetApplyMask(bool a)
    {
        applyMask = a;
    }

    protected byte[] InvertMaskBits(byte[] a)
    {
        byte[] array = BitConverterUtil.ToBitArray(a);
        byte[] array2 = new byte[array.Length];
        for (int i = 0; i < array.Length; i++)
        {
            array2[i] = ((array[i] != 1) ? ((byte)1) : ((byte)0));
        }
        return BitConverterUtil.RepackBits(array2, Width, Height);
    }
}
