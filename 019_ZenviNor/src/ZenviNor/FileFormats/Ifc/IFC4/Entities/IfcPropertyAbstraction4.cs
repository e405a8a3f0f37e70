using System;
using System.Linq;
using System.Numerics;
using ZenviNor.FileFormats.Ifc.IFC4.Entities;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor;
using ZenviNor.FileFormats.Ifc;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    /// <summary>Generated representation of type IfcPropertyAbstraction</summary>
    [System.CodeDom.Compiler.GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [System.Runtime.InteropServices.ComVisibleAttribute(false)]
    public abstract class IfcPropertyAbstraction4 : IfcEntityBase
    {
        private bool _ReferencedSource(IfcExternalReferenceRelationship4 e)
        {
            return  e.RelatedResourceObjects != null && e.RelatedResourceObjects.Select(item => item.Value).Contains(this);
        }
    }
}
