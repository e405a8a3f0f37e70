using System;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using System.Runtime.InteropServices;
using System.CodeDom.Compiler;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities {
	[ComVisible(false)]
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDraughtingCallout2X3 : IfcGeometricRepresentationItem2X3 {
        #region Private Fields
        private IfcCollection<IfcDraughtingCalloutElement2X3> contents ; //: LIST OF IfcDraughtingCalloutElement

		/// <summary>Corresponds to IFC attribute: <b> Contents</b></summary>
		[EntityAttribute] [TypeReference(TargetType = typeof(IfcDraughtingCalloutElement2X3))]
        public IfcCollection<IfcDraughtingCalloutElement2X3> Contents {
            get { return contents; } 
            set { contents = value; }
        }

#endregion

#region InverseProperties
		/// <summary>
		/// <para>Inverse Definition of Attribute <see cref="IfcDraughtingCalloutRelationship2X3.RelatedDraughtingCallout"/>.</para>
		/// </summary>
        private Boolean IsRelatedCalloutOf(IfcDraughtingCalloutRelationship2X3 relationship) {
            return (relationship.RelatedDraughtingCallout != null && relationship.RelatedDraughtingCallout.Equals(this));
        }             

		/// <summary>
		/// <para>Inverse Definition of Attribute <see cref="IfcDraughtingCalloutRelationship2X3.RelatingDraughtingCallout"/>.</para>
		/// </summary>
        private Boolean IsRelatingCalloutOf(IfcDraughtingCalloutRelationship2X3 relationship) {
            return (relationship.RelatingDraughtingCallout != null && relationship.RelatingDraughtingCallout.Equals(this));
        }             

#endregion
	}
}
