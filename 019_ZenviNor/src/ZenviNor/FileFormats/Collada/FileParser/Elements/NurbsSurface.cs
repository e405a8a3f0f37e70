/*
 * Maps a COLLADA NURBS surface element. It has the same children as the curve form, but separate
 * degree and closed attributes for the U and V directions. CreateHandler gives the parser a
 * ReaderFactory constructed with the surface. Degrees and closure flags are stored as read and are
 * not checked against the control vertices.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ZenviNor.FileFormats.Collada.FileParser.PExtra;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [XmlType("nurbs_surface_type")]
    [Serializable]
    public class NurbsSurface : ColladaElement
    {
        private Source[] sources;

        private ControlVertices controlVertices;

        private Extra[] extra;

        private ulong degreeU;

        private bool closedU;

        private ulong degreeV;

        private bool closedV;

        /// <summary>
        /// Both flags are set here because XmlSerializer ignores DefaultValue when reading. Setting
        /// them keeps them in line with the DefaultValue(false) on ClosedU and ClosedV.
        /// </summary>
        public NurbsSurface()
        {
            closedU = false;
            closedV = false;
        }

        [XmlElement("source")]
        public Source[] Source
        {
            get
            {
                return sources;
            }
            set
            {
                sources = value;
            }
        }

        [XmlElement("control_vertices")]
        public ControlVertices ControlVertices
        {
            get
            {
                return controlVertices;
            }
            set
            {
                controlVertices = value;
            }
        }

        [XmlElement("extra")]
        public Extra[] Extra
        {
            get
            {
                return extra;
            }
            set
            {
                extra = value;
            }
        }

        /// <summary>
        /// The U and V degrees are independent, so a surface can be degree 3 in U and degree 1 in
        /// V. Each missing degree attribute leaves 0.
        /// </summary>
        [XmlAttribute("degree_u")]
        public ulong DegreeU
        {
            get
            {
                return degreeU;
            }
            set
            {
                degreeU = value;
            }
        }

        /// <summary>
        /// Like ClosedV, this is left out on writing while false, so an open surface emits neither
        /// closure attribute.
        /// </summary>
        [XmlAttribute("closed_u")]
        [DefaultValue(false)]
        public bool ClosedU
        {
            get
            {
                return closedU;
            }
            set
            {
                closedU = value;
            }
        }

        [XmlAttribute("degree_v")]
        public ulong DegreeV
        {
            get
            {
                return degreeV;
            }
            set
            {
                degreeV = value;
            }
        }

        [XmlAttribute("closed_v")]
        [DefaultValue(false)]
        public bool ClosedV
        {
            get
            {
                return closedV;
            }
            set
            {
                closedV = value;
            }
        }

        internal override ElementHolder CreateHandler()
        {
            return new ReaderFactory(this);
        }
    }
}
