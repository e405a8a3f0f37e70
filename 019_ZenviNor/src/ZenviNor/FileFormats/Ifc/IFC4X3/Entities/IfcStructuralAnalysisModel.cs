namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

[System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
public class IfcStructuralAnalysisModel : Entities.IfcSystem
{
    private ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcAnalysisModelTypeEnum? predefinedType;
    [IfcParameterAttribute]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcAnalysisModelTypeEnum? PredefinedType
    {
        get
        {
            var				result = this.predefinedType;

			return result;
        }

        set
        {
            this.predefinedType = value;

        }
    }

    private ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcAxis2Placement3D orientationOf2DPlane;
    [IfcParameterAttribute]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcAxis2Placement3D OrientationOf2DPlane
    {
        get
        {
            var				result = this.orientationOf2DPlane;

			return result;
        }

        set
        {
            this.orientationOf2DPlane = value;

        }
    }

    private IfcCollection<IfcStructuralLoadGroup> loadedBy;
    [IfcParameterAttribute]
    [IfcParameterTypeAttribute(ParameterType=typeof(IfcStructuralLoadGroup))]
    public IfcCollection<IfcStructuralLoadGroup> LoadedBy
    {
        get
        {
            var				result = this.loadedBy;

			return result;
        }

        set
        {
            this.loadedBy = value;

        }
    }

    private IfcCollection<IfcStructuralResultGroup> hasResults;
    [IfcParameterAttribute]
    [IfcParameterTypeAttribute(ParameterType=typeof(IfcStructuralResultGroup))]
    public IfcCollection<IfcStructuralResultGroup> HasResults
    {
        get
        {
            var				result = this.hasResults;

			return result;
        }

        set
        {
            this.hasResults = value;

        }
    }

    private ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcObjectPlacement sharedPlacement;
    [IfcParameterAttribute]
    public ZenviNor.FileFormats.Ifc.IFC4X3.Entities.IfcObjectPlacement SharedPlacement
    {
        get
        {
            var				result = this.sharedPlacement;

			return result;
        }

        set
        {
            this.sharedPlacement = value;

        }
    }
}
