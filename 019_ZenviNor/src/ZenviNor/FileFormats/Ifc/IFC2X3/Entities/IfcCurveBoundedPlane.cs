using ZenviNor.FileFormats.Ifc.IFC2X3.Exceptions;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types;
using ZenviNor.FileFormats.Ifc.IFC2X3.Kernel;
using ZenviNor.FileFormats.Ifc.IFC2X3.Types.Formatting;
using System;

namespace ZenviNor.FileFormats.Ifc.IFC2X3.Entities
{
    ///
    /// <summary>
    /// ENTITY IfcCurveBoundedPlane
    /// </summary>
    ///
    [System.CodeDom.Compiler.GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCurveBoundedPlane : IfcBoundedSurface
    {
        /// <summary>Retrieves Attribute BasisSurface, type = IfcPlane</summary>
        [IfcAttribute] 
        public IfcPlane BasisSurface
        {
            get;
            set;
        }

        /// <summary>Retrieves Attribute OuterBoundary, type = IfcCurve</summary>
        [IfcAttribute] 
        public IfcCurve OuterBoundary
        {
            get;
            set;
        }

        /// <summary>Retrieves Attribute InnerBoundaries, type = IfcCurve, is list = True</summary>
        [IfcAttribute] 
        [IfcCollectionItem(ItemType = typeof(IfcCurve))]
        public IfcCollection<IfcCurve>
            InnerBoundaries
        { get; set; }
    }
}
