using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    /// <summary>PhysicalQuantity</summary>
    [ComVisibleAttribute(false)]
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcPhysicalQuantity4X3 : IfcEntityBase
    {
        private IfcLabel4X3 _name;
        private IfcText4X3 _description;

        /// <summary>Name attribute.</summary>

        [EntityAttribute]
        public IfcLabel4X3 Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>Description attribute.</summary>

        [EntityAttribute]
        public IfcText4X3 Description
        {
            get { return _description; }
            set { _description = value; }
        }


        private bool IsReferencedByExternalRelationship(IfcExternalReferenceRelationship4X3 ic)
        {
            if (ic.RelatedResourceObjects != null)
            {
                return ic.RelatedResourceObjects.Select<object>(inverseParam => inverseParam.Value).Contains(this);
            }
            else
            {
                return false;
            }
        }

        private bool IsPartOfComplexQuantity(IfcPhysicalComplexQuantity4X3 ic)
        {
            if (ic.HasQuantities != null)
            {
                return ic.HasQuantities.Contains(this);
            }
            else
            {
                return false;
            }
        }
    }
}
