using System;
using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.Serialize;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Interfaces;
namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// Direct subtypes of <see cref="IfcGeometricRepresentationItem"/>
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcDraughtingCallout : IfcGeometricRepresentationItem
    {
        private IfcCollection<IfcDraughtingCalloutElement> contents;
        [Key]
        [CollectionElementType(ElementType = typeof(IfcDraughtingCalloutElement))]
        public IfcCollection<IfcDraughtingCalloutElement> Contents
        {
            get
            {
                return contents;
            }
            set
            {
                contents = value;
            }
        }

        /// <summary>
        /// Inverse attribute HasDraughtingCallouts (SET [0:?] OF IfcDraughtingCalloutRelationship FOR RelatedDraughtingCallout).
        /// </summary>
        /// <returns>return SELF\IfcDraughtingCalloutRelationship.RelatedDraughtingCallout = this</returns>
        /// <remarks>
        /// SELF\IfcDraughtingCalloutRelationship.RelatedDraughtingCallout: IfcDraughtingCallout;
        /// </remarks>
        private bool IsRelatedDraughtingCallout(IfcDraughtingCalloutRelationship e) => e.RelatedDraughtingCallout != null && e.RelatedDraughtingCallout.Equals(this);

        /// <summary>
        /// Inverse attribute RelatedByDraughtingCallout (SET [0:?] OF IfcDraughtingCalloutRelationship FOR RelatingDraughtingCallout).
        /// </summary>
        /// <returns>return SELF\IfcDraughtingCalloutRelationship.RelatingDraughtingCallout = this</returns>
        /// <remarks>
        /// SELF\IfcDraughtingCalloutRelationship.RelatingDraughtingCallout: IfcDraughtingCallout;
        /// </remarks>
        private bool IsRelatingDraughtingCallout(IfcDraughtingCalloutRelationship e) => e.RelatingDraughtingCallout != null && e.RelatingDraughtingCallout.Equals(this);
	}
}
