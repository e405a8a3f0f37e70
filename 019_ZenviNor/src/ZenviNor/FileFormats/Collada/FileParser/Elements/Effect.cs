/*
 * Maps an effect_type element: an asset header, annotate and newparam entries, common and bridge
 * profile blocks, extra data, and the id and name attributes, all set by XmlSerializer through the
 * properties. The class declares no CreateWriter override, so the base class behaviour applies.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [Serializable]
    [XmlType("effect_type")]
    public class Effect : ColladaElement
    {
        private Asset asset;

        private string[] annotate;

        private string[] newParameter;

        private ProfileCommon[] profileCommon;

        private ProfileBridge[] profileBridge;

        private Extra[] extra;

        private string id;

        private string name;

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

        /// <summary>
        /// The annotate and newparam entries are kept as strings rather than element objects, so
        /// their content is not broken into typed fields here.
        /// </summary>
        [XmlElement("annotate")]
        public string[] Annotate
        {
            get
            {
                return annotate;
            }
            set
            {
                annotate = value;
            }
        }

        [XmlElement("newparam")]
        public string[] NewParameter
        {
            get
            {
                return newParameter;
            }
            set
            {
                newParameter = value;
            }
        }

        /// <summary>
        /// Each profile list collects every repeated element of its name in document order; common
        /// and bridge profiles are kept in separate lists and never merged.
        /// </summary>
        [XmlElement("profile_COMMON")]
        public ProfileCommon[] ProfileCommon
        {
            get
            {
                return profileCommon;
            }
            set
            {
                profileCommon = value;
            }
        }

        [XmlElement("profile_BRIDGE")]
        public ProfileBridge[] ProfileBridge
        {
            get
            {
                return profileBridge;
            }
            set
            {
                profileBridge = value;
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
        /// The ID data type marks the value as a document-wide identifier in the schema, but the
        /// serializer stores it as an ordinary string.
        /// </summary>
        [XmlAttribute("id", DataType = "ID")]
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
    }
}
