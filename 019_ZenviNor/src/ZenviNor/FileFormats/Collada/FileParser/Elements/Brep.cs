/*
 * Maps a brep_type element onto properties that XmlSerializer fills. It has single child elements
 * for curves, surfaces and topology, plus repeated source and extra children stored as arrays. It
 * also overrides CreateGeometry, passing itself to a new MaterialBindingHost. That gives a Brep
 * read from a file a way to produce an ElementHolder for the code that consumes geometry.
 */
using ZenviNor.FileFormats.Collada.FileParser.Utils;

using System;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    using System.Xml;

    [Serializable]

    [XmlType("brep_type")]

    public class Brep : ColladaElement
    {
        /// <summary>
        /// There is no constructor, so each single-child field stays null when its element is
        /// absent from the XML; code walking a Brep must check each one before use.
        /// </summary>
        private Curves curvesField;

        private SurfaceCurves surface_CurvesField;

        private Surfaces surfacesField;

        private Source[] sourceField;

        private Vertices verticesField;

        private Edges edgesField;

        private Wires wiresField;

        private Faces facesField;

        private ParametricCurves pcurvesField;

        private Shells shellsField;

        private Solids solidsField;

        private Extra[] extraField;

        [XmlElement("curves")]

        public Curves Curves
        {
            get
            {
                return this.curvesField;
            }
            set
            {
                this.curvesField = value;
            }
        }

        [XmlElement("surface_curves")]

        public SurfaceCurves SurfaceCurves
        {
            get
            {
                return this.surface_CurvesField;
            }
            set
            {
                this.surface_CurvesField = value;
            }
        }

        [XmlElement("surfaces")]

        public Surfaces Surfaces
        {
            get
            {
                return this.surfacesField;
            }
            set
            {
                this.surfacesField = value;
            }
        }

        /// <summary>
        /// The source elements repeat directly under brep with no wrapping element, one array entry
        /// each.
        /// </summary>
        [XmlElement("source")]

        public Source[] Source
        {
            get
            {
                return this.sourceField;
            }
            set
            {
                this.sourceField = value;
            }
        }

        [XmlElement("vertices")]

        public Vertices Vertices
        {
            get
            {
                return this.verticesField;
            }
            set
            {
                this.verticesField = value;
            }
        }

        [XmlElement("edges")]

        public Edges Edges
        {
            get
            {
                return this.edgesField;
            }
            set
            {
                this.edgesField = value;
            }
        }

        [XmlElement("wires")]

        public Wires Wires
        {
            get
            {
                return this.wiresField;
            }
            set
            {
                this.wiresField = value;
            }
        }

        [XmlElement("faces")]

        public Faces Faces
        {
            get
            {
                return this.facesField;
            }
            set
            {
                this.facesField = value;
            }
        }

        /// <summary>
        /// The XML element is pcurves while the property is ParametricCurves. Code that matches
        /// children by XML name must use pcurves.
        /// </summary>
        [XmlElement("pcurves")]

        public ParametricCurves ParametricCurves
        {
            get
            {
                return this.pcurvesField;
            }
            set
            {
                this.pcurvesField = value;
            }
        }

        [XmlElement("shells")]

        public Shells Shells
        {
            get
            {
                return this.shellsField;
            }
            set
            {
                this.shellsField = value;
            }
        }

        [XmlElement("solids")]

        public Solids Solids
        {
            get
            {
                return this.solidsField;
            }
            set
            {
                this.solidsField = value;
            }
        }

        [XmlElement("extra")]

        public Extra[] Extra
        {
            get
            {
                return this.extraField;
            }
            set
            {
                this.extraField = value;
            }
        }

        /// <summary>
        /// Each call creates a new MaterialBindingHost from this Brep, so repeated calls return
        /// distinct holders; nothing is cached on the element.
        /// </summary>
        internal override ElementHolder CreateGeometry()
        {
            return new MaterialBindingHost(this);
        }
    }
}
