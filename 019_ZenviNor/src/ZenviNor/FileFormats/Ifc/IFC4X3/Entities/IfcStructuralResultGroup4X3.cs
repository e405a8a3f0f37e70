/*
 * Carries a structural result group: the analysis theory type, the load group the results answer
 * and a linearity flag. It also has a private test for whether this group appears in an analysis
 * model's results.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisible(false)]
public class IfcStructuralResultGroup4X3 : IfcGroup4X3
{
    /// <summary>
    /// Null means the theory type was not given, so callers must test HasValue before reading
    /// Value.
    /// </summary>
    private global::System.Nullable<IfcAnalysisTheoryTypeEnum4X3> theoryType;
        [EntityAttribute]
    public global::System.Nullable<IfcAnalysisTheoryTypeEnum4X3> TheoryType
    {
        get
        {
            return theoryType;
        }

        set
        {
            theoryType = value;
        }
    }

    private IfcStructuralLoadGroup4X3 resultForLoadGroup;
        [EntityAttribute]
    public IfcStructuralLoadGroup4X3 ResultForLoadGroup
    {
        get
        {
            return resultForLoadGroup;
        }

        set
        {
            resultForLoadGroup = value;
        }
    }

    private IfcBoolean4X3 isLinear;
        [EntityAttribute]
    public IfcBoolean4X3 IsLinear
    {
        get
        {
            return isLinear;
        }

        set
        {
            isLinear = value;
        }
    }

    /// <summary>
    /// The null test short-circuits, so a model whose HasResults is null gives false without
    /// Contains being called.
    /// </summary>
    private bool IsResultOf(IfcStructuralAnalysisModel4X3 value)
    {
        return value.HasResults != null && value.HasResults.Contains(this);
    }
}
