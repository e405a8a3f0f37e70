/*
 * Maps the Blinn shading block: ten optional children, each a color-or-texture, float-or-parameter
 * or transparent value bound to its own property. XmlSerializer writes the children in declaration
 * order, so the order of fields and properties here sets the output order. Any child missing from
 * the input leaves its property null.
 */
using System;
using System.Xml.Serialization;
namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [XmlType(AnonymousType = true)]
    [Serializable]
    public class TechniqueBlinn : ColladaElement
    {
        /// <summary>
        /// Backing fields are plain storage. The setters do no validation, so null values and
        /// shared instances are kept as given.
        /// </summary>
        private FxCommonColorOrTexture emission;
        private FxCommonColorOrTexture ambient;
        private FxCommonColorOrTexture diffuse;
        private FxCommonColorOrTexture specular;
        private FxCommonFloatOrParameter shininess;
        private FxCommonColorOrTexture reflective;
        private FxCommonFloatOrParameter reflectivity;
        private FxCommonTransparent transparent;
        private FxCommonFloatOrParameter transparency;
        private FxCommonFloatOrParameter indexOfRefraction;
        /// <summary>
        /// Written first when set. A null value makes the serializer omit the element rather than
        /// emit an empty one.
        /// </summary>
        [XmlElement("emission")]
        public FxCommonColorOrTexture Emission
        {
            get
            {
                return emission;
            }
            set
            {
                emission = value;
            }
        }
        [XmlElement("ambient")]
        public FxCommonColorOrTexture Ambient
        {
            get
            {
                return ambient;
            }
            set
            {
                ambient = value;
            }
        }
        [XmlElement("diffuse")]
        public FxCommonColorOrTexture Diffuse
        {
            get
            {
                return diffuse;
            }
            set
            {
                diffuse = value;
            }
        }
        [XmlElement("specular")]
        public FxCommonColorOrTexture Specular
        {
            get
            {
                return specular;
            }
            set
            {
                specular = value;
            }
        }
        /// <summary>
        /// Shininess uses the float-or-parameter type, unlike the color-or-texture slots around it.
        /// </summary>
        [XmlElement("shininess")]
        public FxCommonFloatOrParameter Shininess
        {
            get
            {
                return shininess;
            }
            set
            {
                shininess = value;
            }
        }
        [XmlElement("reflective")]
        public FxCommonColorOrTexture Reflective
        {
            get
            {
                return reflective;
            }
            set
            {
                reflective = value;
            }
        }
        [XmlElement("reflectivity")]
        public FxCommonFloatOrParameter Reflectivity
        {
            get
            {
                return reflectivity;
            }
            set
            {
                reflectivity = value;
            }
        }
        /// <summary>
        /// Transparent has its own type, separate from the numeric transparency factor that
        /// follows.
        /// </summary>
        [XmlElement("transparent")]
        public FxCommonTransparent Transparent
        {
            get
            {
                return transparent;
            }
            set
            {
                transparent = value;
            }
        }
        /// <summary>
        /// Transparency is the float-or-parameter partner of Transparent. The two are separate
        /// members, and nothing here links their values.
        /// </summary>
        [XmlElement("transparency")]
        public FxCommonFloatOrParameter Transparency
        {
            get
            {
                return transparency;
            }
            set
            {
                transparency = value;
            }
        }
        /// <summary>
        /// Bound to index_of_refraction, the only element name here with an underscore. Renaming
        /// the property does not change the XML name, because the attribute string fixes it.
        /// </summary>
        [XmlElement("index_of_refraction")]
        public FxCommonFloatOrParameter IndexOfRefraction
        {
            get
            {
                return indexOfRefraction;
            }
            set
            {
                indexOfRefraction = value;
            }
        }
    }
}
