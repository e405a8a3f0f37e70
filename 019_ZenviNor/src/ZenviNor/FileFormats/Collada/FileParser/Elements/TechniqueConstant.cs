/*
 * Maps the constant shading block, which has six optional children: emission, reflective and
 * reflectivity, then transparent, transparency and index_of_refraction. It has no ambient,
 * diffuse, specular or shininess members, so this type does not bind those elements. Output order
 * follows declaration order.
 */
using System;
using System.Xml.Serialization;
namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [XmlType(AnonymousType = true)]
    [Serializable]
    public class TechniqueConstant : ColladaElement
    {
        /// <summary>
        /// Setters store references as given. A null field makes XmlSerializer leave the matching
        /// element out when writing.
        /// </summary>
        private FxCommonColorOrTexture emission;
        private FxCommonColorOrTexture reflective;
        private FxCommonFloatOrParameter reflectivity;
        /// <summary>
        /// Transparent and Transparency are stored independently, and nothing here keeps them
        /// consistent.
        /// </summary>
        private FxCommonTransparent transparent;
        private FxCommonFloatOrParameter transparency;
        private FxCommonFloatOrParameter indexOfRefraction;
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
        /// The property name differs from the underscored element name, which the attribute
        /// supplies. To change the XML, change the attribute string, not the property.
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
