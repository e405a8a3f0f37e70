using System;
using System.CodeDom.Compiler;
using System.Runtime.InteropServices;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    [ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public abstract class IfcCoordinateReferenceSystem4X3 : IfcEntityBase
    {
        #region Implementation of IfcCoordinateReferenceSystem
        IfcLabel4X3 name;
		[EntityAttribute]
        public IfcLabel4X3 Name
        {
			get => name;
			set => name = value;
		}
		IfcText4X3 description;
		[EntityAttribute]
        public IfcText4X3 Description
        {
			get => description;
			set => description = value;
		}
		IfcIdentifier4X3 geodeticDatum;
		[EntityAttribute]
        public IfcIdentifier4X3 GeodeticDatum
        {
			get => geodeticDatum;
			set => geodeticDatum = value;
		}
		bool IsSourceOf(IfcCoordinateOperation4X3 operation)
        {
            if (operation.SourceCRS != null && operation.SourceCRS.Equals(this))
                return true;
            return false;
        }
        bool IsReferencedBy(IfcWellKnownText4X3 text)
        {
            if ((object)text.CoordinateReferenceSystem != null && text.CoordinateReferenceSystem.Equals(this))
                return true;
            return false;
        }
        #endregion
    }
}
