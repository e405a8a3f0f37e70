using ZenviNor.FileFormats.Ifc.IFC4X3.Types;
using System;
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
    /// <summary>
    /// The <a id="effective_link_1005" href="HTML/IfcCShapeProfileDef.htm">IfcCShapeProfileDef</a> defines the cross-sectional shape of a C-shape as a parametrized profile. A C-shape is an open profile with a constant cross section in the form of a C. It is derived from the <a id="effective_link_1006" href="HTML/IfcParameterizedProfileDef.htm">IfcParameterizedProfileDef</a>.<br/>
    /// </summary>
    /// <list type="bullet">
    ///<description>
    /// Figure x: Definition of the IfcCShapeProfileDef
    ///<para/><para/><img src="figureProfiles_pp33_ps33-2010.gif" align="middle" alt="figureProfiles_pp33_ps33-2010.gif"/>
    ///</description></list><para/><ul>
    /// <li><strong>Horizontal Symmetry: </strong>In the case the C-shape has a horizontal symmetry the profile center is defined by (e1, e2) = (Wall Thickness, Depth/2) = (X<sub><sup>C</sup></sub>, 0).</li> 
    /// <li><strong>Vertical Symmetry: </strong>In the case the C-shape has a vertical symmetry the profile center is defined by (e1, e2) = (Width/2, Depth/2) = (X<sub><sup>C</sup></sub>, 0).</li> 
    ///</ul><h3>
    ///Formal Representation
    ///</h3>
    /// <p>EXPRESS specification:
    /// <para/><pre>
    ///<a href="HTML/IfcCShapeProfileDef.htm">ENTITY IfcCShapeProfileDef</a>
    ///  SUBTYPE OF (<a href="HTML/IfcParameterizedProfileDef.htm">IfcParameterizedProfileDef</a>);
    ///    Depth                : <a href="HTML/IfcPositiveLengthMeasure.htm">IfcPositiveLengthMeasure</a>;
    ///    Width                : <a href="HTML/IfcPositiveLengthMeasure.htm">IfcPositiveLengthMeasure</a>;
    ///    WallThickness        : <a href="HTML/IfcPositiveLengthMeasure.htm">IfcPositiveLengthMeasure</a>;
    ///    Girth                : <a href="HTML/IfcPositiveLengthMeasure.htm">IfcPositiveLengthMeasure</a>;
    ///    InternalFilletRadius : OPTIONAL <a href="HTML/IfcNonNegativeLengthMeasure.htm">IfcNonNegativeLengthMeasure</a>;
    ///  WHERE
    ///    WR21  : (Girth &lt; (Depth/2)) AND (WallThickness &lt; (Width /2));
    ///    WR22  : <a href="HTML/IfcNonNegativeLengthMeasure.htm">IfcNonNegativeLengthMeasure</a> (InternalFilletRadius);
    ///END_ENTITY;
    ///</pre>
    ///</p><h3>Attribute definitions</h3>
    /// <p>
    /// <table border="1" id="attribute_table_9D31F584">
    ///<tr><th style="width:15%">Attribute</th><th style="width:10%">Type</th><th>Description</th></tr>
    ///<tr><td><em>Depth</em></td><td><a href="HTML/IfcPositiveLengthMeasure.htm">IfcPositiveLengthMeasure</a></td><td><p>The depth of the C-shaped cross section.</p>
    ///</td></tr><tr><td><em>Width</em></td><td><a href="HTML/IfcPositiveLengthMeasure.htm">IfcPositiveLengthMeasure</a></td><td><p>The web width of the C-shaped cross section.</p>
    ///</td></tr><tr><td><em>WallThickness</em></td><td><a href="HTML/IfcPositiveLengthMeasure.htm">IfcPositiveLengthMeasure</a></td><td><p>The wall thickness of the C-shaped cross section.</p>
    ///</td></tr><tr><td><em>Girth</em></td><td><a href="HTML/IfcPositiveLengthMeasure.htm">IfcPositiveLengthMeasure</a></td><td><p>The girth of the C-shaped cross section.</p>
    ///</td></tr><tr><td><em>InternalFilletRadius</em></td><td><a href="HTML/IfcNonNegativeLengthMeasure.htm">IfcNonNegativeLengthMeasure</a></td><td><p>The internal fillet radius of the C-shaped cross section.</p>
    ///</td></tr></table>
    /// </p><h3>Formal Propositions</h3>
    ///    <p>
    ///    <table border="1"  id="formal_table_9D31F584">
    ///<tr>
    /// <th>Name</th><th>Description</th></tr>
    /// <tr><td><em>WR21</em></td><td><p>The girth of the C_ shape can't be larger then half the depth of the total C_shape, and the wall thickness, can't be larger than half the web width.</p>
    ///</td></tr><tr><td><em>WR22</em></td><td><p>This checks the internal radii ensure <strong>non-negative input </strong>values</p>
    ///</td></tr></table>
    ///</p><h3>HISTORY</h3>
    /// <p>New entity in IFC2x3 </p><h3>IFC4 Change History</h3>
    /// <p>No changes</p><p id="definition_notes">Direct supertype changed from IfcSimpleProfileDef to IfcParameterizedProfileDef<br/></p>
    /// <h3>IFC4 Addendum 2 Change History</h3>
    /// <p>No changes</p><h3>Usage Guide</h3>
    /// <p>No changes</p>
    /// <p>No further template model documentation available</p>
	[GeneratedCode("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcCShapeProfileDef : IfcParameterizedProfileDef, zqm, mrx, ccn, IIfcEntity, IDrawingEntity
    {
        double zqm.__n6f6e34b19ce899051fe06880()
        {
            return this.Depth.Value.Value;
        }
        double zqm.__n1e6361883891bedf1efdb54d()
        {
            return this.Width.Value.Value;
        }
        double zqm.__n12e10147855b8553a06aab51()
        {
            return this.WallThickness.Value.Value;
        }
        double zqm.__n3aae80c2f340d426f632bde5()
        {
            return this.Girth.Value.Value;
        }
        double zqm.__ncb3821113d52499bc119f9b5()
        {
            if (this.InternalFilletRadius == null)
            {
                return 0;
            }
            return this.InternalFilletRadius.Value.Value;
        }
        private IfcPositiveLengthMeasure  depth  ;
        private IfcPositiveLengthMeasure  width  ;
        private IfcPositiveLengthMeasure  wallThickness  ;
        private IfcPositiveLengthMeasure  girth  ;
        private IfcNonNegativeLengthMeasure  internalFilletRadius  ;
        /// <summary>
        /// The depth of the C-shaped cross section.
        /// </summary>
        [zkb]
        public IfcPositiveLengthMeasure  Depth
        {
            get
            {
                return this.depth;
            }
            set
            {
                this.depth = value;
            }
        }
        /// <summary>
        /// The web width of the C-shaped cross section.
        /// </summary>
        [zkb]
        public IfcPositiveLengthMeasure  Width
        {
            get
            {
                return this.width;
            }
            set
            {
                this.width = value;
            }
        }
        /// <summary>
        /// The wall thickness of the C-shaped cross section.
        /// </summary>
        [zkb]
        public IfcPositiveLengthMeasure  WallThickness
        {
            get
            {
                return this.wallThickness;
            }
            set
            {
                this.wallThickness = value;
            }
        }
        /// <summary>
        /// The girth of the C-shaped cross section.
        /// </summary>
        [zkb]
        public IfcPositiveLengthMeasure  Girth
        {
            get
            {
                return this.girth;
            }
            set
            {
                this.girth = value;
            }
        }
        /// <summary>
        /// The internal fillet radius of the C-shaped cross section.
        /// </summary>
        [zkb]
        public IfcNonNegativeLengthMeasure  InternalFilletRadius
        {
            get
            {
                return this.internalFilletRadius;
            }
            set
            {
                this.internalFilletRadius = value;
            }
        }
    }
}
