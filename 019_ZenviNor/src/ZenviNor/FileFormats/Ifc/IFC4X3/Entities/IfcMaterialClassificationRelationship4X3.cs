/*
 * Links one material to a collection of classifications, keeping the collection and the classified
 * material in two fields behind EntityAttribute-tagged properties.
 */
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcMaterialClassificationRelationship4X3 : IfcEntityBase
{
    /// <summary>
    /// No collection is created here; the getter returns whatever was last assigned, so callers
    /// assign a collection before adding classifications to it.
    /// </summary>
    private IfcCollection<IfcClassificationSelect4X3> materialClassifications;

    private IfcMaterial4X3 classifiedMaterial;

    [EntityAttribute]
    [TypeReference(TargetType = typeof(IfcClassificationSelect4X3))]
    public IfcCollection<IfcClassificationSelect4X3> MaterialClassifications {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        get
        {
            return materialClassifications;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        set {
            this.materialClassifications = value;
        }
    }

    [EntityAttribute]
    public IfcMaterial4X3 ClassifiedMaterial {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        get
        {
            return classifiedMaterial;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        set {
            this.classifiedMaterial = value;
        }
    }
}
