/*
 * Links a representation item to a collection of presentation styles and an optional name. The
 * class also implements several interfaces, one of whose members is implemented explicitly.
 */
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;


namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities;

[global::System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
[global::System.Runtime.InteropServices.ComVisible(false)]
public class IfcStyledItem4X3 : IfcRepresentationItem4X3, IIfcCollectionHolder4, IIfcCollectionOwner, IIfcEntity, IDrawingEntity
{
    /// <summary>
    /// Being an explicit implementation, this is reachable only through the IIfcCollectionHolder4
    /// interface. It always returns null, so any caller going through that interface gets no
    /// selection-set collection from this entity and must handle null.
    /// </summary>
    IfcCollection<ISelectionSet> IIfcCollectionHolder4.__nc72c5bbab30dc79ccf8a56bc()
    {
        return null;
    }

    private IfcRepresentationItem4X3 item;
        [EntityAttribute]
    public IfcRepresentationItem4X3 Item
    {
        get
        {
            return item;
        }

        set
        {
            item = value;
        }
    }

    private IfcCollection<IfcPresentationStyle4X3> styles;
        [EntityAttribute][TypeReference(TargetType = typeof(IfcPresentationStyle4X3))]
    public IfcCollection<IfcPresentationStyle4X3> Styles
    {
        get
        {
            return styles;
        }

        set
        {
            styles = value;
        }
    }

    private IfcLabel4X3 name;
        [EntityAttribute]
    public IfcLabel4X3 Name
    {
        get
        {
            return name;
        }

        set
        {
            name = value;
        }
    }
}
