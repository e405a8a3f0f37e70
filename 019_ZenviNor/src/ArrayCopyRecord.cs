/*
 * Holds three float arrays, a byte flag and a float scale as a StyledElement record, with plain
 * get/set pairs and a copy constructor; it reports kind code 26 and yields no drawing context.
 */
using System;

internal sealed class ArrayCopyRecord : StyledElement
{
    private float[] firstArray;
    private float[] secondArray;
    private float[] thirdArray;
    private byte flag;
    private float scale;

    /// <summary>
    /// Copies through the source's getters into this object's setters; the arrays are assigned by
    /// reference, so the copy and the source share the same three float arrays.
    /// </summary>
    internal ArrayCopyRecord(ArrayCopyRecord entity) : base(entity)
    {
        this.SetFirstArray(entity.GetFirstArray());
        this.SetSecondArray(entity.GetSecondArray());
        this.SetThirdArray(entity.GetThirdArray());
        this.SetScale(entity.GetScale());
        this.SetFlag(entity.GetFlag());
    }

    internal float[] GetFirstArray()
    {
        return this.firstArray;
    }

    internal void SetFirstArray(float[] value)
    {
        this.firstArray = value;
    }

    internal float[] GetSecondArray()
    {
        return this.secondArray;
    }

    internal void SetSecondArray(float[] value)
    {
        this.secondArray = value;
    }

    internal float[] GetThirdArray()
    {
        return this.thirdArray;
    }

    internal void SetThirdArray(float[] value)
    {
        this.thirdArray = value;
    }

    internal byte GetFlag()
    {
        return this.flag;
    }

    internal void SetFlag(byte value)
    {
        this.flag = value;
    }

    internal float GetScale()
    {
        return this.scale;
    }

    internal void SetScale(float value)
    {
        this.scale = value;
    }
    /// <summary>
    /// Returns null, so callers asking this record for a context get none.
    /// </summary>
    internal override BoundedDrawable2 CreateContext()
    {
        return null;
    }
    internal override byte GetKind()
    {
        return Convert.ToByte(26);
    }
}
