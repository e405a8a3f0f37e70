using System.Diagnostics.CodeAnalysis;

using System.Linq;
using System.Runtime.ExceptionServices;
using System.Runtime.CompilerServices;



namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>Entity IfcStyledItem.</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcStyledItem4 : IfcRepresentationItem4, IIfcCollectionHolder4, IIfcRepresentable, IIfcEntity, IDrawingEntity
	{
	    private IfcRepresentationItem4 m_item;
	    private IfcCollection<Types.IfcStyleAssignmentSelect4> m_styles;
	    private Types.IfcLabel4 m_name;

        IfcCollection<ISelectionSet> IIfcCollectionHolder4.GetStyles()
        {
            return Styles.Where(e => e.Value is ISelectionSet).Select<ISelectionSet>(e => (ISelectionSet) e.Value);
        }

        [EntityAttribute]
        [TypeReference(TargetType = typeof(Types.IfcStyleAssignmentSelect4))]
        public IfcCollection<Types.IfcStyleAssignmentSelect4> Styles
	    {
		    get { return m_styles; }
            set { m_styles = value; }
    	}

	    [EntityAttribute]
	    public Types.IfcLabel4 Name
	    {
		    get { return m_name; }
		    set { m_name = value;  }
	    }

	    [EntityAttribute]
	    public IfcRepresentationItem4 Item
	    {
		    get { return m_item; }
		    set { m_item = value;  }
	    }
	}
}
