using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities;

[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
public abstract class IfcRepresentation : IfcEntityBase, IRepresentation, IIfcEntity, IDrawingEntity
{
    [IfcAttribute]
    public IfcRepresentationContext ContextOfItems { get; set; }
    
    [IfcAttribute]
    public Types.IfcLabel RepresentationIdentifier { get; set; }
    
    [IfcAttribute]
    public Types.IfcLabel RepresentationType { get; set; }
    
    [IfcAttribute]
    [IfcAttributeSelect(SelectType = typeof(IfcRepresentationItem))]
	public IfcCollection<IfcRepresentationItem> Items { get; set; }
    
    string IRepresentation.GetRepresentationType() => RepresentationType.Value;

    IfcCollection<IDrawingItem> IRepresentation.GetItems()
    {
        return Items == null ? new IfcCollection<IDrawingItem>(typeof(IfcRepresentationItem)) : Items.Select<IDrawingItem>(_ => _);
    }

    private bool RepMapDescentFromRepresentation(IfcRepresentationMap value)
    {
        return value.MappedRepresentation != null && value.MappedRepresentation.Equals(this);
    }
    
    private bool AssignedLayersDescentFromRepresentation(IfcPresentationLayerAssignment value)
    {
        return value.AssignedItems?.Select<object>(_ => _.Value).Contains(this) == true;
    }
    
    private bool ProductRepresentationDescenFromRepresentation(IfcProductRepresentation value)
    {
        return value.Representations != null && value.Representations.Contains(this);
    }
}
