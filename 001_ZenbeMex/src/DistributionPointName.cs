/*
 * Holds a named data region made of a GeneralName with tag 6 and an optional ChoiceBeta of
 * included regions, encodes both as a two-element sequence and renders them as text.
 */
using System;
using System.Text;

internal sealed class DistributionPointName : DocumentHandleBase
{

    private readonly ChoiceBeta _includedRegions;

    private readonly GeneralName _name;

    /// <summary>
    /// A null name, a tag other than 6 or an empty Name() throws ArgumentException; regions may be
    /// null.
    /// </summary>
    public DistributionPointName(ChoiceBeta regions, GeneralName name)
    {
        if (name == null || name.GetTagNo() != 6 ||
            ((IStringName)name.GetValue()).Name().Equals(string.Empty))
            throw new ArgumentException("Definition string cannot be null or empty.");

        _includedRegions = regions;
        _name = name;
    }

    public DistributionPointName(GeneralName name)
        : this(null, name)
    {
    }

    /// <summary>
    /// A null string becomes empty, so the main constructor rejects it.
    /// </summary>
    public DistributionPointName(string name)
        : this(new GeneralName(6, name == null ? string.Empty : name))
    {
    }

    /// <summary>
    /// Null gives null and an existing instance is returned unchanged; other objects are converted
    /// by ValueList2.brye first.
    /// </summary>
    public static DistributionPointName FromObject(object regions)
    {
        if (regions == null)
            return null;

        var info = regions as DistributionPointName;
        if (info != null)
            return info;

        return new DistributionPointName(ValueList2.brye(regions));
    }

    public static DistributionPointName FromEncoded(ValueSource2 seq, bool useMatchFold)
    {
        return new DistributionPointName(ValueList2.brye(seq, useMatchFold));
    }

    public static DistributionPointName FromEncodedOptional(ValueSource2 seq, bool useMatchFold)
    {
        return new DistributionPointName(ValueList2.bryf(seq, useMatchFold));
    }

    public ChoiceBeta GetGeneralNames()
    {
        return _includedRegions;
    }

    public GeneralName GetGeneralName()
    {
        return _name;
    }

    public string GetUriText()
    {
        return ((IStringName)_name.GetValue()).Name();
    }

    /// <summary>
    /// Each region entry yields its Name() when it is an IStringName, or its ToString() otherwise;
    /// no regions give an empty array.
    /// </summary>
    public string[] GetNameStrings()
    {
        if (_includedRegions == null || _includedRegions.dbdc() == 0)
            return new string[0];

        var regions = _includedRegions.dbdd();
        var names = new string[regions.Length];
        for (var i = 0; i < regions.Length; i++)
        {
            var obj = regions[i].GetValue();

            var name = obj as IStringName;
            if (name != null)
                names[i] = name.Name();
            else
                names[i] = obj.ToString();
        }

        return names;
    }

    /// <summary>
    /// Regions go in through acer(false, 0, ...) and the name under explicit tag 1.
    /// </summary>
    public override Asn1Object GetDataHandle()
    {
        var seq = new ItemList(2);
        seq.acer(false, 0, (DocumentHandleBase)_includedRegions);
        seq.acer(new ExplicitTag(true, 1, _name));
        return new ItemList2(seq);
    }

    /// <summary>
    /// Example: text "x" with regions a and b gives DataMergeRegion('x')[a, b]; without regions the
    /// brackets are empty.
    /// </summary>
    public override string ToString()
    {
        var builder = new StringBuilder(string.Concat("DataMergeRegion(\'", GetUriText(), "\')"));
        if (_includedRegions == null || _includedRegions.dbdc() == 0)
        {
            builder.Append("[]");
        }
        else
        {
            var names = GetNameStrings();
            builder.Append('[').Append(names[0]);
            for (var i = 1; i < names.Length; i++)
                builder.Append(", ").Append(names[i]);
            builder.Append(']');
        }

        return builder.ToString();
    }
}
