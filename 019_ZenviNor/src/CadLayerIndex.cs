/// <summary>
/// Holds a layer-index object, typed as LAYER_INDEX, with one required double (group 40 in the
/// AcDbIndex subclass) and three lists of layer names, names and integer codes. The lists are
/// created empty in the constructor. The getters return those lists themselves, so callers fill
/// them in place. A visitor sees the object through CadObjectVisitor2, which Accept dispatches to.
/// </summary>
internal sealed class CadLayerIndex : ZenviNor.FileFormats.Cad.CadObjects.CadBaseObject
{
    // Fields
    private double index;
    private System.Collections.Generic.List<string> layerNames;
    private System.Collections.Generic.List<string> names;
    private System.Collections.Generic.List<int> codes;

    // Constructors
    public CadLayerIndex()
    {
        // Setting all three lists here means the getters return non-null lists unless a setter is
        // later given null.
        this.SetTypeName(ZenviNor.FileFormats.Cad.CadConsts.CadObjectTypeName.LAYER_INDEX);
        this.SetLayerNames(new System.Collections.Generic.List<string>());
        this.SetNames(new System.Collections.Generic.List<string>());
        this.SetCodes(new System.Collections.Generic.List<int>());
    }

    // Properties
    [ZenviNor.FileFormats.Cad.CadDouble(ZenviNor.FileFormats.Cad.CadEntityAttribute.Cad040, ZenviNor.FileFormats.Cad.CadConsts.CadParameterType.MustHave, "AcDbIndex")]
    public double Index
    {
        get
        {
            return index;
        }
        set
        {
            index = value;
        }
    }

    // Other methods
    public System.Collections.Generic.List<string> GetLayerNames()
    {
        return layerNames;
    }

    /// <summary>
    /// Stores the caller's list reference, so later changes the caller makes to that list show up
    /// here.
    /// </summary>
    public void SetLayerNames(System.Collections.Generic.List<string> value)
    {
        layerNames = value;
    }

    public System.Collections.Generic.List<string> GetNames()
    {
        return names;
    }

    public void SetNames(System.Collections.Generic.List<string> value)
    {
        names = value;
    }

    public System.Collections.Generic.List<int> GetCodes()
    {
        return codes;
    }

    public void SetCodes(System.Collections.Generic.List<int> value)
    {
        codes = value;
    }

    // Virtual methods
    internal override void Accept(ICadEntityVisitor visitor)
    {
        // The cast throws InvalidCastException for any visitor that is not a CadObjectVisitor2.
        CadObjectVisitor2 objectVisitor = (CadObjectVisitor2)visitor;
        objectVisitor.VisitCadAcDbTextStyleRecord(this);
    }
}
