/*
 * Maps a COLLADA NURBS curve element: its sources, control vertices, extras, and the degree and
 * closed attributes. CreateHandler supplies a DefaultEntityFactory2 constructed with the curve.
 * Values are stored as read, and nothing ties the degree to the number of control points.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;
using ZenviNor.FileFormats.Collada.FileParser.PExtra;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [XmlType("nurbs_type")]
    [Serializable]
    public class Nurbs : ColladaElement
    {
        private Source[] sources;

        private ControlVertices controlVertices;

        private Extra[] extra;

        private ulong degree;

        private bool closed;

        /// <summary>
        /// XmlSerializer does not apply DefaultValue when reading, so the field is set here to
        /// match the DefaultValue(false) on Closed.
        /// </summary>
        public Nurbs()
        {
            closed = false;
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
        /// A missing degree attribute leaves 0. A non-numeric or negative value makes
        /// deserialization fail, since the type is unsigned.
        /// </summary>
        [XmlAttribute("degree")]
        public ulong Degree
        {
            get
            {
                return degree;
            }
            set
            {
                degree = value;
            }
        }

        /// <summary>
        /// Because false matches DefaultValue, it is never written out, and only closed="true"
        /// appears in output.
        /// </summary>
        [XmlAttribute("closed")]
        [DefaultValue(false)]
        public bool Closed
        {
            get
            {
                return closed;
            }
            set
            {
                closed = value;
            }
        }

        internal override ElementHolder CreateHandler()
        {
            return new DefaultEntityFactory2(this);
        }
    }
}
