/*
 * Immutable pair of horizontal and vertical CssLength2 values, built only through the validating
 * factories (FromUniform, Create) since the constructor is private. Equality compares both parts.
 * ToCssString writes the shortest form: "0" when both parts pass aash, one value when both parts
 * are equal, otherwise horizontal then vertical.
 */
using System;
using System.Diagnostics;
internal struct LengthPair2:System.IEquatable<LengthPair2>
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly CssLength2 horizontal;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private readonly CssLength2 vertical;
    private LengthPair2(CssLength2 horizontal,CssLength2 vertical)
    {
        this.horizontal=horizontal;
        this.vertical=vertical;
    }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public static readonly LengthPair2 Default=FromUniform(CssLength2.aasc);
    public bool IsZero()
    {
        if(horizontal.aash())
        {
            return vertical.aash();
        }

        return false;
    }

    public bool IsUniform()
    {
        return horizontal==vertical;
    }

    public CssLength2 GetHorizontal()
    {
        return horizontal;
    }

    public CssLength2 GetVertical()
    {
        return vertical;
    }

    public string ToCssString()
    {
        // Both parts passing aash yield "0" before the uniform check is reached, even if their own
        // text would differ.
        if(this.IsZero())
        {
            return"0";
        }

        if(IsUniform())
        {
            return horizontal.ToString();
        }

        return horizontal.ToString()+" "+vertical.ToString();
    }

    public bool Equals(LengthPair2 other)
    {
        if(!(horizontal==other.horizontal))
        {
            return false;
        }

        return vertical==other.vertical;
    }

    public override bool Equals(object obj)
    {
        if(obj==null)
        {
            return false;
        }

        if(!(obj is LengthPair2))
        {
            return false;
        }

        return Equals((LengthPair2)obj);
    }

    public override int GetHashCode()
    {
        // Scaling the horizontal hash by 397 makes the hash depend on which part is horizontal, so
        // swapped pairs usually differ, where a plain XOR would give them the same hash.
        return(horizontal.GetHashCode()*397)^vertical.GetHashCode();
    }

    public static LengthPair2 FromUniform(CssLength2 value)
    {
        // Rejects a value for which aash is false and aasi returns 0, then any value for which
        // aass is true; an accepted value fills both parts.
        if(!value.aash()&&value.aasi()==0)
        {
            throw new ArgumentException("Unitless non-default values are prohibited","value");
        }

        if(value.aass())
        {
            throw new ArgumentException("Negative values are prohibited","value");
        }

        return new LengthPair2(value,value);
    }

    public static LengthPair2 Create(CssLength2 horizontal,CssLength2 vertical)
    {
        // Each part is checked with aasu and then aass, horizontal first, so when both parts are
        // invalid the horizontal error is the one raised.
        if(horizontal.aasu())
        {
            throw new ArgumentException("Unitless non-zero horizontal value is prohibited","horizontal");
        }

        if(horizontal.aass())
        {
            throw new ArgumentException("Negative horizontal value is prohibited","horizontal");
        }

        if(vertical.aasu())
        {
            throw new ArgumentException("Unitless non-zero vertical value is prohibited","vertical");
        }

        if(vertical.aass())
        {
            throw new ArgumentException("Negative vertical value is prohibited","vertical");
        }

        return new LengthPair2(horizontal,vertical);
    }
}
