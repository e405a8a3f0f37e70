/*
 * Maps an evaluate scene element: an asset, render entries, extra data, and the id, sid, name and
 * enable attributes. The constructor and the DefaultValue attribute together make enable true
 * unless the input says otherwise, and only a false value is written out.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class EvaluateScene : ColladaElement
    {
        private Asset asset;

        private Render[] render;

        private Extra[] extra;

        private string id;

        private string sid;

        private string name;

        private bool enable;

        /// <summary>
        /// XmlSerializer does not set an attribute that is absent, so this assignment is what makes
        /// a missing enable read as true; without it the field would stay false.
        /// </summary>
        public EvaluateScene()
        {
            enable = true;
        }

        [XmlElement("asset")]
        public Asset Asset
        {
            get
            {
                return asset;
            }
            set
            {
                asset = value;
            }
        }

        [XmlElement("render")]
        public Render[] Render
        {
            get
            {
                return render;
            }
            set
            {
                render = value;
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

        [XmlAttribute(DataType = "ID", AttributeName = "id")]
        public string Id
        {
            get
            {
                return id;
            }
            set
            {
                id = value;
            }
        }

        [XmlAttribute(DataType = "NCName", AttributeName = "sid")]
        public string Sid
        {
            get
            {
                return sid;
            }
            set
            {
                sid = value;
            }
        }

        [XmlAttribute(DataType = "token", AttributeName = "name")]
        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        /// <summary>
        /// DefaultValue(true) makes the serializer leave out the attribute when Enable is true. It
        /// must match the constructor value, or a value that is omitted on writing would read back
        /// differently.
        /// </summary>
        [XmlAttribute("enable")]
        [DefaultValue(true)]
        public bool Enable
        {
            get
            {
                return enable;
            }
            set
            {
                enable = value;
            }
        }
    }
}
