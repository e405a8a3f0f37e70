/*
 * Describes one cosine basis term by block size, sample position and coefficient index. It
 * computes the term's value on request and compares instances through a hash packed from the three
 * integers in the constructor.
 */
using System;
/// <summary>
/// <para>&#1059;&#1087;&#1088;&#1086;&#1097;&#1077;&#1085;&#1085;&#1099;&#1081; &#1082;&#1083;&#1072;&#1089;&#1089; &#1072;&#1083;&#1075;&#1086;&#1088;&#1080;&#1090;&#1084;&#1072;.&#1053;&#1080;&#1082;&#1072;&#1082;&#1080;&#1093; &#1087;&#1088;&#1086;&#1074;&#1077;&#1088;&#1086;&#1082; &#1082;&#1086;&#1085;&#1089;&#1090;&#1088;&#1091;&#1082;&#1090;&#1086;&#1088;&#1072; &#1080; &#1084;&#1077;&#1090;&#1086;&#1076;&#1086;&#1074; &#1082;&#1083;&#1072;&#1089;&#1089;&#1072; &#1085;&#1072; null &#1085;&#1077; &#1086;&#1080;&#1076;&#1072;&#1077;&#1090;&#1089;&#1103;. &#1058;&#1072;&#1082; &#1082;&#1072;&#1082; &#1086;&#1085; &#1089;&#1095;&#1080;&#1090;&#1072;&#1077;&#1090;&#1089;&#1103; &#1074;&#1089;&#1077;&#1075;&#1076;&#1072; &#1074;&#1085;&#1091;&#1090;&#1088;&#1077;&#1085;&#1085;&#1080;&#1084;.
/// </para>
/// </summary>
internal sealed class CosineBasisIndex : ValueTypeProvider, IEquatable<CosineBasisIndex>
{
    private readonly int blockSize;
    private readonly int position;
    private readonly int coefficient;
    private readonly int hashCode;

    public CosineBasisIndex(int blockSize, int position, int coefficient)
    {
        this.blockSize = blockSize;
        this.position = position;
        this.coefficient = coefficient;

        // Packs the three values into bit ranges. For example, blockSize 8, position 3 and
        // coefficient 2 give 8388608 + 3072 + 2 = 8391682. The packing stays distinct only while
        // position and coefficient are below 1024.
        hashCode = (this.blockSize << 20) + (this.position << 10) + this.coefficient;
    }

    [System.Runtime.CompilerServices.SpecialName]
    public override ValueType GetValueType()
    {
        // Computes cos(pi*(2*position+1)*coefficient/(2*blockSize)) in double arithmetic, so no
        // integer truncation happens. For example, 8, 3, 2 gives cos(7pi/8), about -0.924. A
        // blockSize of 0 yields NaN.
        return Math.Cos(Math.PI * ((position << 1) + 1) * coefficient / (blockSize << 1));
    }

    /// <summary>
    /// <para>&#1064;&#1080;&#1088;&#1080;&#1085;&#1072; &#1073;&#1083;&#1086;&#1082;&#1072;.</para>
    /// </summary>
    public int GetFirstIndex()
    {
        return blockSize;
    }

    /// <summary>
    /// <para>&#1062;&#1077;&#1085;&#1090;&#1088; &#1073;&#1083;&#1086;&#1082;&#1072; &#1086;&#1073;&#1083;&#1072;&#1089;&#1090;&#1080;.</para>
    ///</summary>
    public int GetSecondIndex()
    {
        return position;
    }

    /// <summary>
    /// <para>&#1048;&#1085;&#1076;&#1077;&#1082;&#1089; DCT &#1082;&#1086;&#1101;&#1092;&#1092;&#1080;&#1094;&#1080;&#1077;&#1085;&#1090;&#1072;.</para>
    ///</summary>
    public int GetThirdIndex()
    {
        return coefficient;
    }

    /// <summary>
    /// <para>&#1042;&#1086;&#1079;&#1074;&#1088;&#1072;&#1097;&#1072;&#1077;&#1090; &#1092;&#1091;&#1085;&#1082;&#1094;&#1080;&#1086;&#1085;&#1072;&#1083;&#1100;&#1085;&#1086;&#1077; &#1079;&#1085;&#1072;&#1095;&#1077;&#1085;&#1080;&#1077; &#1093;&#1077;&#1096; &#1082;&#1086;&#1076;&#1072;.</para>
    ///</summary>

    public override int GetHashCode()
    {
        return hashCode;
    }

    public override bool Equals(object obj)
    {
        // Any object that is not a CosineBasisIndex becomes null here and compares unequal.
        return Equals(obj as CosineBasisIndex);
    }

    public bool Equals(CosineBasisIndex other)
    {
        if (other == null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        if (GetType() != other.GetType())
        {
            return false;
        }
        // Equality rests only on the packed hash, so equal triples always compare equal.
        return GetHashCode() == other.GetHashCode();
    }
}
