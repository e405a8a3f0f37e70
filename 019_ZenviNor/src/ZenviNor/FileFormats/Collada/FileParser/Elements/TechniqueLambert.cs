/*
 * Maps the Lambert shading block: eight optional children, matching the Blinn and Phong layouts
 * minus specular and shininess. Color-or-texture slots hold emission, ambient, diffuse and
 * reflective, and float-or-parameter slots hold reflectivity, transparency and
 * index_of_refraction. Transparent has its own type, and declaration order sets output order.
 */
using System;
using System.Xml.Serialization;
namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [XmlType(AnonymousType = true)]
    [Serializable]
    public class TechniqueLambert : ColladaElement
    {
        /// <summary>
        /// Setters assign fields directly with no checks. Null means the element was absent on
        /// read, and it is skipped on write.
        /// </summary>
        private FxCommonColorOrTexture emission;
        private FxCommonColorOrTexture ambient;
        private FxCommonColorOrTexture diffuse;
        private FxCommonColorOrTexture reflective;
        private FxCommonFloatOrParameter reflectivity;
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
        /// <summary>
        /// Ambient and Diffuse follow Emission directly, since this block has no specular slot.
        /// </summary>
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
        /// <summary>
        /// Reflective comes right after Diffuse. Keep this order when adding members, because the
        /// serializer writes children in declaration order.
        /// </summary>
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
        /// Mapped to index_of_refraction. Element names come from these attribute strings, not from
        /// the property names.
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
