namespace ZenviNor.FileFormats.Cad.CadObjects;

/// <summary>Class of the MARGIN object.</summary>
[System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class CadMargin : CadBaseObject
{
    /// <summary>Gets or sets the left margin.</summary>
    [CadInt(CadEntityAttribute.Cad094, CadConsts.CadParameterType.Optional, "")]
    internal int? LeftMargin
    {
        get => leftMargin != int.MinValue ? leftMargin : new int?();
        // Null is stored as int.MinValue, so setting int.MinValue itself also reads back as null.
        set => leftMargin = value.GetValueOrDefault(defaultValue:int.MinValue);
    }
    /// <summary>Gets or sets the right margin.</summary>
    [CadInt(CadEntityAttribute.Cad095, CadConsts.CadParameterType.Optional, "")]
    internal int? RightMargin
    {
        get => rightMargin != int.MinValue ? rightMargin : new int?();
        set => rightMargin = value.GetValueOrDefault(defaultValue:int.MinValue);
    }

    /// <summary>Initializes a new instance of the <see cref="T:ZenviNor.FileFormats.Cad.CadObjects.CadMargin" /> class.</summary>
    public CadMargin()
    {
        fokl(CadConsts.CadObjectTypeName.MARGIN);
    }

    /// <summary>
    /// The visitor must be a CadObjectVisitor2, or the cast throws InvalidCastException.
    /// </summary>
    internal override void Accept(ICadEntityVisitor visitor)
    {
        ((CadObjectVisitor2)(object)visitor).VisitMargin(this);
    }

    /// <summary>
    /// int.MinValue marks an absent margin, so both margins read as null until set.
    /// </summary>
    private int leftMargin = int.MinValue;
    private int rightMargin = int.MinValue;
}
