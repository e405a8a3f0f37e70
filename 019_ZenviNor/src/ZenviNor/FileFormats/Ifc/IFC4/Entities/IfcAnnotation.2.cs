using System;
using System.CodeDom.Compiler;
using System.Linq;
using ZenviNor.FileFormats.Ifc.IFC4.GenericTypes;
using ZenviNor.FileFormats.Ifc.IFC4.Types;
using ZenviNor.FileFormats.Ifc.Step.Serialization;

#pragma warning disable CS1591

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    //ENTITY
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcAnnotation : IfcProduct
    {

        //INVERSES
        private bool ContainedInStructure(IfcRelContainedInSpatialStructure r)
        {
            if (r.RelatedElements != null) return r.RelatedElements.Contains(this);
            return false;
        }
    }
}
