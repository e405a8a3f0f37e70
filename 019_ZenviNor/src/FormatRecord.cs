/*
 * Plain record of three integer indexes, a label, three weight, offset and scale components, a
 * tolerance, two integer index tables and eight flag bytes. It reports the kind byte 70, the code
 * of 'F'. Every setter stores its value as given, with no range or null check. Every field keeps
 * its default of zero or null until it is set.
 */
using System;

internal sealed class FormatRecord : StyledElement
{
    /// <summary>
    /// The indexes are not checked against the index tables or any range.
    /// </summary>
    private int firstIndex;

    private int secondIndex;

    private int thirdIndex;

    private string label;

    private float weightX;

    private float weightY;

    private float weightZ;

    private float offsetX;

    private float offsetY;

    private float offsetZ;

    private float scaleX;

    private float scaleY;

    private float scaleZ;

    /// <summary>
    /// The tolerance, like the other floats, is stored unchecked, so NaN or negative values pass
    /// through.
    /// </summary>
    private float tolerance;

    /// <summary>
    /// Both index tables are held by reference. Changes made through an array a getter returned, or
    /// through an array passed to a setter, show up in this record.
    /// </summary>
    private int[] indexTableA;

    private int[] indexTableB;

    /// <summary>
    /// The flag bytes accept any value from 0 to 255, and no bits are interpreted here.
    /// </summary>
    private byte flagA;

    private byte flagB;

    private byte flagC;

    private byte flagD;

    private byte flagE;

    private byte flagF;

    private byte flagG;

    private byte flagH;

    internal int GetFirstIndex()
    {
        return this.firstIndex;
    }

    internal void SetFirstIndex(int a)
    {
        this.firstIndex = a;
    }

    internal int GetSecondIndex()
    {
        return this.secondIndex;
    }

    internal void SetSecondIndex(int a)
    {
        this.secondIndex = a;
    }

    internal int GetThirdIndex()
    {
        return this.thirdIndex;
    }

    internal void SetThirdIndex(int a)
    {
        this.thirdIndex = a;
    }

    internal string GetLabel()
    {
        return this.label;
    }

    /// <summary>
    /// A null label is stored and returned as null.
    /// </summary>
    internal void SetLabel(string a)
    {
        this.label = a;
    }

    internal float GetWeightX()
    {
        return this.weightX;
    }

    internal void SetWeightX(float a)
    {
        this.weightX = a;
    }

    internal float GetWeightY()
    {
        return this.weightY;
    }

    internal void SetWeightY(float a)
    {
        this.weightY = a;
    }

    internal float GetWeightZ()
    {
        return this.weightZ;
    }

    internal void SetWeightZ(float a)
    {
        this.weightZ = a;
    }

    internal float GetOffsetX()
    {
        return this.offsetX;
    }

    internal void SetOffsetX(float a)
    {
        this.offsetX = a;
    }

    internal float GetOffsetY()
    {
        return this.offsetY;
    }

    internal void SetOffsetY(float a)
    {
        this.offsetY = a;
    }

    internal float GetOffsetZ()
    {
        return this.offsetZ;
    }

    internal void SetOffsetZ(float a)
    {
        this.offsetZ = a;
    }

    internal float GetScaleX()
    {
        return this.scaleX;
    }

    internal void SetScaleX(float a)
    {
        this.scaleX = a;
    }

    internal float GetScaleY()
    {
        return this.scaleY;
    }

    internal void SetScaleY(float a)
    {
        this.scaleY = a;
    }

    internal float GetScaleZ()
    {
        return this.scaleZ;
    }

    internal void SetScaleZ(float a)
    {
        this.scaleZ = a;
    }

    internal float GetTolerance()
    {
        return this.tolerance;
    }

    internal void SetTolerance(float a)
    {
        this.tolerance = a;
    }

    internal int[] GetIndexTableA()
    {
        return this.indexTableA;
    }

    internal void SetIndexTableA(int[] a)
    {
        this.indexTableA = a;
    }

    internal int[] GetIndexTableB()
    {
        return this.indexTableB;
    }

    internal void SetIndexTableB(int[] a)
    {
        this.indexTableB = a;
    }

    internal byte GetFlagA()
    {
        return this.flagA;
    }

    internal void SetFlagA(byte a)
    {
        this.flagA = a;
    }

    internal byte GetFlagB()
    {
        return this.flagB;
    }

    internal void SetFlagB(byte a)
    {
        this.flagB = a;
    }

    internal byte GetFlagC()
    {
        return this.flagC;
    }

    internal void SetFlagC(byte a)
    {
        this.flagC = a;
    }

    internal byte GetFlagD()
    {
        return this.flagD;
    }

    internal void SetFlagD(byte a)
    {
        this.flagD = a;
    }

    internal byte GetFlagE()
    {
        return this.flagE;
    }

    internal void SetFlagE(byte a)
    {
        this.flagE = a;
    }

    internal byte GetFlagF()
    {
        return this.flagF;
    }

    internal void SetFlagF(byte a)
    {
        this.flagF = a;
    }

    internal byte GetFlagG()
    {
        return this.flagG;
    }

    internal void SetFlagG(byte a)
    {
        this.flagG = a;
    }

    internal byte GetFlagH()
    {
        return this.flagH;
    }

    internal void SetFlagH(byte a)
    {
        this.flagH = a;
    }

    internal override byte GetKind()
    {
        // Convert.ToByte on a char gives its code, here 70. A char above 255 would throw
        // OverflowException.
        return Convert.ToByte('F');
    }
}
