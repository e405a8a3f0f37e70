/*
 * Maps a camera_type element for XmlSerializer: an asset child, an optics child, repeated extra
 * children, and id and name attributes. Unlike the ColladaElement-derived classes, Camera has no
 * base class here, so it cannot be passed where a ColladaElement is expected.
 */
using ZenviNor.FileFormats.Collada.FileParser.Utils;

using System;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    using System.Xml;
    [Serializable]

    [XmlType("camera_type")]

    public class Camera
    {
        private Asset assetField;

        private CameraOptics opticsField;

        private Extra[] extraField;

        private string idField;

        private string nameField;

        [XmlElement("asset")]

        public Asset Asset
        {
            get
            {
                return this.assetField;
            }
            set
            {
                this.assetField = value;
            }
        }

        [XmlElement("optics")]

        public CameraOptics Optics
        {
            get
            {
                return this.opticsField;
            }
            set
            {
                this.opticsField = value;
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
        /// The attribute name is given positionally with DataType named, which is the same mapping
        /// as the AttributeName form used elsewhere. ID makes XmlSerializer treat the value as an
        /// xs:ID.
        /// </summary>
        [XmlAttribute("id", DataType = "ID")]

        public string Id
        {
            get
            {
                return this.idField;
            }
            set
            {
                this.idField = value;
            }
        }

        [XmlAttribute("name", DataType = "token")]

        public string Name
        {
            get
            {
                return this.nameField;
            }
            set
            {
                this.nameField = value;
            }
        }
    }
}
