/*
 * Represents one placed instance of a shared representation: MappingSource names the
 * representation map to reuse, and MappingTarget gives the transformation that places it. The
 * class also answers IIfcProduct by handing out these same two objects under the interface types
 * IIfcPlacementHolder and IIfcDimensionalEntity.
 */
using System;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcMappedItem4X3 : IfcRepresentationItem4X3, IIfcProduct, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
{
    private IfcRepresentationMap4X3 mappingSource;

    private IfcCartesianTransformationOperator4X3 mappingTarget;

    /// <summary>
    /// Explicit implementation, callable only through IIfcProduct; it returns the MappingTarget
    /// property as is, so it reflects the latest value set.
    /// </summary>
    IIfcDimensionalEntity IIfcProduct.GetMappingTarget()
    {
        return MappingTarget;
    }

    /// <summary>
    /// Likewise returns MappingSource unchanged, so the representation map type must be usable as
    /// an IIfcPlacementHolder for this to compile.
    /// </summary>
    IIfcPlacementHolder IIfcProduct.GetMappingSource()
    {
        return MappingSource;
    }

    /// <summary>
    /// Attribute MappingSource
    /// </summary>
    [EntityAttribute]
    public IfcRepresentationMap4X3 MappingSource {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        get
        {
            return mappingSource;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        set {
            this.mappingSource = value;
        }
    }

    /// <summary>
    /// Attribute MappingTarget
    /// </summary>
    [EntityAttribute]
    public IfcCartesianTransformationOperator4X3 MappingTarget {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        get
        {
            return mappingTarget;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        set {
            this.mappingTarget = value;
        }
    }
}
