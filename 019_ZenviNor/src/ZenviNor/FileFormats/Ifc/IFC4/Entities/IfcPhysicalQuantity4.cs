using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Xml.Serialization;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4.Entities
{
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    [ComVisible(false)]
    public abstract class IfcPhysicalQuantity4 : IfcEntityBase
    {
        #region Fields
        
        private IfcLabel4 name;
        
        private IfcText4 description;
        #endregion
        
        #region Properties
        [EntityAttribute]
        public IfcLabel4 Name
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
        
        [EntityAttribute]
        public IfcText4 Description
        {
            get
            {
                return description;
            }
            set
            {
                description = value;
            }
        }
        #endregion
        
        #region Inverse Properties
        private bool IsReferencedBy(IfcExternalReferenceRelationship4 relationship)
        {
            if ((relationship.RelatedResourceObjects != null))
            {
                return relationship.RelatedResourceObjects.Select<object>(new IfcSelectPredicate<IfcResourceObjectSelect4, object>(item => item.Value)).Contains(this);
            }
            return false;
        }
        
        private bool IsPartOf(IfcPhysicalComplexQuantity4 complexQuantity)
        {
            if (complexQuantity.HasQuantities == null)
            {
                return false;
            }
            return complexQuantity.HasQuantities.Contains(this);
        }
        #endregion
    }
}
