namespace ZenviNor.FileFormats.Ifc.IFC4X3.Entities
{
    using ZenviNor.FileFormats.Ifc.IFC4X3.Types;

    using System.Collections.Generic;
    using System.CodeDom.Compiler;

    /// <summary>&lt;p&gt;&lt;span style="font-family:Times New Roman;font-size:15pt;"&gt;An advanced Brep with voids is defined by an outer boundary (closed shell) and inner boundaries (bounding voids) of the solid geometry, all of which are closed and oriented. The direction of the normal defines the outside, i.e. the direction of the normal indicates where the solid material is present. The normal orientation along the closed shells (the inner and outer shell) will point in opposite directions.&lt;/span&gt;&lt;/p&gt;&lt;p&gt;&lt;span style="font-family:Times New Roman;font-size:15pt;"&gt;Planar, cylindrical, conical, spherical and toroidal faces may be used in addition to the general faces. The advanced BREP entity imposes geometrical constraints on the edges and provides the opportunity for logically consistent descriptions. &lt;/span&gt;&lt;span style="font-family:Times New Roman;font-size:15pt;"&gt;The geometrical checks are: Loops and Bounds must be oriented (e.g. to uniquely determine faces); Loops used on the exterior bound of a Face must be oriented clockwise and Loops used as holes must be oriented anticlockwise when viewed from the normal side of the Face&lt;/span&gt;. &lt;/p&gt;&lt;p&gt;&lt;img src="../../figures/IfcAdvancedBrepWithVoids.jpg" width="368" alt="figures/IfcAdvancedBrepWithVoids.jpg"&gt;&lt;font size="4" face="Times New Roman"&gt;&lt;i&gt;Example: An (outer) octagonal block with an (inner) oriented opening&lt;/i&gt;&lt;/font&gt;&lt;/p&gt;&lt;p&gt;&lt;span style="font-family:Times New Roman;font-size:15pt;"&gt;An advanced Brep is always an B-REP object. When a CSG object, with the operator difference, requests for a B-Rep, then the B-REP action will return an object of the IfcAdvancedBrepWithVoids type.&lt;/span&gt;&lt;/p&gt;</summary>
    [GeneratedCodeAttribute("IFCDataModelGenerator", "1.0.0.0")]
    public class IfcAdvancedBrepWithVoids : IfcAdvancedBrep
    {
        private IfcCollection<IfcClosedShell> voids;

        /// <summary>
        /// List of void boundaries of the solid, each of ClosedShell type. The surface normal points into the void (within the solid, away from material).
        /// </summary>
        [EntityAttribute]
        [IfcAttribute(ItemType = typeof(IfcClosedShell))]
        public IfcCollection<IfcClosedShell> Voids
        {
            get => this.voids;
            set => this.voids = value;
        }
    }
}
