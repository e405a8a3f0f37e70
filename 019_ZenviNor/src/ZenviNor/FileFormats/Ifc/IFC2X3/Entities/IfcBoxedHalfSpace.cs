using System.CodeDom.Compiler;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    /// <summary>
    /// A half space solid that is limited to a bounding box. The bounding box specifies the enclosing area against which the solid is clipped. Within this area, the half space applies.
    ///
    /// HISTORY New entity in IFC2x Edition 3. 
    /// 
    /// </summary>
    [GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcBoxedHalfSpace : IfcHalfSpaceSolid
    {
        private IfcBoundingBox enclosure;

        // Enclosure
        /// <summary>
        /// The bounding box, against which this half space solid is clipped. Within this box, the  half space applies.
        /// </summary>		
        [zkb]
        public IfcBoundingBox Enclosure
        {
            get
            {
                return enclosure;
            }

            set
            {
                enclosure = value; }
        }
    }

}
