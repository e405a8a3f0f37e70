/*
 * Holds a camera's optics element for XmlSerializer: one technique_common child plus repeated
 * technique and extra children. Like Camera, it derives from no base class, so it is not a
 * ColladaElement.
 */
using ZenviNor.FileFormats.Collada.FileParser.Utils;

using System;
using System.Xml.Serialization;
using System.Xml.Schema;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    using System.Xml;

    [Serializable]

    [XmlType(AnonymousType = true)]

    public class CameraOptics
    {
        private CameraOpticsTechniqueCommon technique_CommonField;

        private Technique[] techniqueField;

        private Extra[] extraField;

        /// <summary>
        /// Here technique_common maps to a single CameraOpticsTechniqueCommon object, whereas
        /// BindMaterial maps an element of the same name to an array of instance_material items.
        /// The two use separate types.
        /// </summary>
        [XmlElement("technique_common")]

        public CameraOpticsTechniqueCommon TechniqueCommon
        {
            get
            {
                return this.technique_CommonField;
            }
            set
            {
                this.technique_CommonField = value;
            }
        }

        [XmlElement("technique")]

        public Technique[] Technique
        {
            get
            {
                return this.techniqueField;
            }
            set
            {
                this.techniqueField = value;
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
    }

}
