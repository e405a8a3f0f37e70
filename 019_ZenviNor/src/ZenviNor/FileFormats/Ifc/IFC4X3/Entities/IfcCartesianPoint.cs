using System.Linq;
using System.CodeDom.Compiler;
using ZenviNor.System.Collections.Generic;

using ZenviNor.System.Runtime.Serialization;
using ZenviNor.System.Runtime.CompilerServices;
using ZenviNor.System;
using ZenviNor.FileFormats.Ifc;
using ZenviNor.FileFormats.Ifc.IFC4X3;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using ZenviNor.FileFormats.Ifc.IFC4X3.Types.Derived;
using ZenviNor.FileFormats.Ifc.IFC4X3.Entities;
namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities {
    /// <p>In IfcCartesianPoint (defined in ISO 10303-42) is used to represent a point in 2 or 3 dimensional geometric space.</p>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCartesianPoint : IfcPoint, wbz, wym, bzb, uui, IIfcEntity, IDrawingEntity
    {
        IfcCollection<double> wbz.__naefdb04def5af8feecc72673()
        {
            return this.Coordinates.Select<double>(a => a.Value);
        }
        private IfcCollection<IfcLengthMeasure>  coordinates  ;
        /// <summary>
        /// The coordinates assigned to the points, specified as a list of values of type length measure. The coordinates are given in the order (1) x coordinate, (2) y coordinate, (3) optionally z coordinate in the length unit of the geometric representation context.
        /// </summary>
        [zkb]
#pragma warning disable CS0108
        [yzj(fsyq = typeof(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure))]
        public IfcCollection<IfcLengthMeasure>  Coordinates
#pragma warning restore CS0108
        {
            get
            {
                return this.coordinates;
            }
            set
            {
                this.coordinates = value;
            }
        }
    }
}
