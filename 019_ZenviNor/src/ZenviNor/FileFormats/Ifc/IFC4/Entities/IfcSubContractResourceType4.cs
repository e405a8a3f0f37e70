using System.Diagnostics.CodeAnalysis;

using System.Runtime.ExceptionServices;
using System.Runtime.CompilerServices;



namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>Entity IfcSubContractResourceType.</summary>
	[System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
	[System.Runtime.InteropServices.ComVisible(false)]
	public class IfcSubContractResourceType4 : IfcConstructionResourceType4
	{
	    private Types.IfcSubContractResourceTypeEnum4? m_predefinedType;

	    [EntityAttribute]
	    public Types.IfcSubContractResourceTypeEnum4? PredefinedType
	    {
		    get { return m_predefinedType; }
		    set { m_predefinedType = value;  }
	    }
	}
}
