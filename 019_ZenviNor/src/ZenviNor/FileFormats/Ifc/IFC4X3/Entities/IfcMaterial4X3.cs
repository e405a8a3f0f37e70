/*
 * Holds a material's name, description and category. It adds three private tests that decide
 * whether this material is the one a material representation or a material relationship points to.
 * The representation test and the relating-material test compare a single reference using Equals,
 * while the related-materials test searches a collection with Contains. Each test returns false
 * when the referenced member is null instead of calling into it.
 */
using System;
using System.Linq;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisibleAttribute(false)]
public class IfcMaterial4X3 : IfcMaterialDefinition4X3
{
    private IfcLabel4X3 name;

    private IfcText4X3 description;

    private IfcLabel4X3 category;

    [EntityAttribute]
    public IfcLabel4X3 Name {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        get
        {
            return name;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        set {
            this.name = value;
        }
    }

    [EntityAttribute]
    public IfcText4X3 Description {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        get
        {
            return description;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        set {
            this.description = value;
        }
    }

    [EntityAttribute]
    public IfcLabel4X3 Category {
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        get
        {
            return category;
        }
        [global::System.Runtime.CompilerServices.MethodImpl(global::System.Runtime.CompilerServices.MethodImplOptions.AggressiveInlining)]
        set {
            this.category = value;
        }
    }

    /// <summary>
    /// Throws on a null representation argument, since RepresentedMaterial is read before any
    /// check. The cast to object makes the null test a plain reference comparison that no
    /// overloaded operator can change, and Equals then decides whether the match is this material.
    /// </summary>
    private bool IsRepresentedMaterial(IfcMaterialDefinitionRepresentation4X3 representation)
    {
        if ((object)representation.RepresentedMaterial != null) {
            return representation.RepresentedMaterial.Equals(this);
        }
        return false;
    }

    /// <summary>
    /// Returns true when this material appears in RelatedMaterials, as judged by that collection's
    /// Contains. A null collection gives false, and a null relationship argument throws.
    /// </summary>
    private bool IsRelatedMaterial(IfcMaterialRelationship4X3 relationship)
    {
        if (relationship.RelatedMaterials != null) {
            return relationship.RelatedMaterials.Contains(this);
        }
        return false;
    }

    /// <summary>
    /// Same pattern as IsRepresentedMaterial, applied to the single relating material of a
    /// relationship.
    /// </summary>
    private bool IsRelatingMaterial(IfcMaterialRelationship4X3 relationship)
    {
        if ((object)relationship.RelatingMaterial != null) {
            return relationship.RelatingMaterial.Equals(this);
        }
        return false;
    }
}
