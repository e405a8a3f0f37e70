namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using System.Linq;
using Ifc.IFC4;
using Ifc.IFC4.Types;

/// <summary>
/// <p>Representation of a product. Whereas <code>IfcProductDefinitionShape</code> holds the collection of individual representations, this <code>IfcRepresentation</code> entity holds the detailed representations.</p>
///
///  <p>The attributes <code>RepresentationIdentifier</code> and <code>RepresentationType</code> are used to classify and distinguish between the different representations.</p>
///
///  <p>Three different types of representations may reside in <code>IfcRepresentation</code>:</p>
///  <ul>
///    <li>model representation (model curves, surfaces or solids), or</li>
///    <li>geometrical set representation (points and curve geometry), or</li>
///    <li>mapped representation, a representation by a mapping to another representation.</li>
///  </ul>
/// </summary>
[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[ComVisibleAttribute(false)]
public abstract class IfcRepresentation4 : IfcEntityBase, ILinkedItems, IIfcEntity, IDrawingEntity
{
    private IfcRepresentationContext4 contextOfItems;
    private IfcLabel4 representationIdentifier;
    private IfcLabel4 representationType;
    private IfcCollection<IfcRepresentationItem4> items;

    string ILinkedItems.GetName()
    {
        return this.RepresentationType == null ? string.Empty : this.RepresentationType.Value;
    }

    IfcCollection<IIfcRepresentable> ILinkedItems.GetMembers()
    {
        if ((this.Items == null))
        {
            return new IfcCollection<IIfcRepresentable>(typeof(IfcRepresentationItem4));
        }

        return this.Items.Select<IIfcRepresentable>(item => item);
    }

    /// <summary>
    /// <p>Geometric or topological context of the representation (models, plan, notation).</p>
    /// </summary>
    [EntityAttribute]
    public IfcRepresentationContext4 ContextOfItems
    {
        get
        {
            return this.contextOfItems;
        }
        set
        {
            this.contextOfItems = value;
        }
    }

    /// <summary>
    /// <p>The identifier code of the representation, by which it is accessed, e.g. 'Axis', 'Body'.</p>
    /// </summary>
    [EntityAttribute]
    public IfcLabel4 RepresentationIdentifier
    {
        get
        {
            return this.representationIdentifier;
        }
        set
        {
            this.representationIdentifier = value;
        }
    }

    /// <summary>
    /// <p>The type of the representation, e.g. 'Curve3D' or 'MappedRepresentation'.</p>
    /// </summary>
    [EntityAttribute]
    public IfcLabel4 RepresentationType
    {
        get
        {
            return this.representationType;
        }
        set
        {
            this.representationType = value;
        }
    }

    /// <summary>
    /// <p>Representation items of the <code>IfcRepresentation</code>.</p>
    /// </summary>
    [EntityAttribute]
    [TypeReference(TargetType = typeof(IfcRepresentationItem4))]
    public IfcCollection<IfcRepresentationItem4> Items
    {
        get
        {
            return this.items;
        }
        set
        {
            this.items = value;
        }
    }

    private bool MapsThisRepresentation(IfcRepresentationMap4 map)
    {
        if (map.MappedRepresentation is null)
        {
            return false;
        }

        return map.MappedRepresentation.Equals((object)this);
    }

    private bool AssignsThisRepresentation(IfcPresentationLayerAssignment4 assignment)
    {
        if ((assignment.AssignedItems != null))
        {
            return assignment.AssignedItems.Select<object>(item => item.Value).Contains(this);
        }

        return false;
    }

    private bool ContainsThisRepresentation(IfcProductRepresentation4 productRepresentation)
    {
        if ((productRepresentation.Representations == null))
        {
            return false;
        }

        return productRepresentation.Representations.Contains(this);
    }
}
