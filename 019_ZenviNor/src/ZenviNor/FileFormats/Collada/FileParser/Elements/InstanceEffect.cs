/*
 * Holds one instance_effect element: a url reference to an effect, optional sid and name, and
 * three repeated child lists for technique hints, setparam entries and extras. The children appear
 * inline without wrapper elements and keep their document order in each array.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [Serializable]
    [XmlType(TypeName = "instance_effect_type")]
    public class InstanceEffect : ColladaElement
    {
        private TechniqueHint[] _techniqueHint;
        private string[] _setParameter;
        private Extra[] _extra;
        private string _url;
        private string _sid;
        private string _name;

        [XmlElement("technique_hint")]
        public TechniqueHint[] TechniqueHint
        {
            get
            {
                return this._techniqueHint;
            }
            set
            {
                this._techniqueHint = value;
            }
        }

        /// <summary>
        /// Each setparam child is mapped to a plain string, not to a structured type, so any nested
        /// content inside it is not modeled by this class.
        /// </summary>
        [XmlElement("setparam")]
        public string[] SetParameter
        {
            get
            {
                return this._setParameter;
            }
            set
            {
                this._setParameter = value;
            }
        }

        [XmlElement("extra")]
        public Extra[] Extra
        {
            get
            {
                return this._extra;
            }
            set
            {
                this._extra = value;
            }
        }

        /// <summary>
        /// The reference is stored as written and not resolved here, so a fragment such as #effect1
        /// keeps its leading #.
        /// </summary>
        [XmlAttribute(DataType = "anyURI", AttributeName = "url")]
        public string Url
        {
            get
            {
                return this._url;
            }
            set
            {
                this._url = value;
            }
        }

        [XmlAttribute(DataType = "NCName", AttributeName = "sid")]
        public string Sid
        {
            get
            {
                return this._sid;
            }
            set
            {
                this._sid = value;
            }
        }

        [XmlAttribute(DataType = "token", AttributeName = "name")]
        public string Name
        {
            get
            {
                return this._name;
            }
            set
            {
                this._name = value;
            }
        }
    }
}
