using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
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
    /// <summary>
    /// The <a id="effective_link_160" href="HTML/IfcCartesianPointList2D.htm">IfcCartesianPointList2D</a> defines a set of 2D coordinate positions. It can be used to index triangulated polyhedrons or tessellated surface models.
    /// </summary>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCartesianPointList2D : IfcCartesianPointList
    {
        private IfcCollection2D<IfcLengthMeasure>  coordList  ;
        private IfcCollection<IfcLabel>  tagList  ;
        /// <summary>
        /// The coordinate pairs of the points.
        /// </summary>
        [zkb]
#pragma warning disable CS0108
        [yzj(fsyq = typeof(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLengthMeasure))]
        public IfcCollection2D<IfcLengthMeasure>  CoordList
#pragma warning restore CS0108
        {
            get
            {
                return this.coordList;
            }
            set
            {
                this.coordList = value;
            }
        }
        /// <summary>
        /// An optional list of tag numbers/labels for each point, the list must be the same length as the point array.
        /// </summary>
        [zkb]
#pragma warning disable CS0108
        [yzj(fsyq = typeof(ZenviNor.FileFormats.Ifc.IFC4X3.Types.IfcLabel))]
        public IfcCollection<IfcLabel>  TagList
#pragma warning restore CS0108
        {
            get
            {
                return this.tagList;
            }
            set
            {
                this.tagList = value;
            }
        }
    }
}
