/*
 * Maps a bind_material_type element for XmlSerializer. The param, technique and extra children
 * repeat directly under the element. By contrast, technique_common is a single wrapper whose
 * instance_material children are gathered into one array.
 */
using ZenviNor.FileFormats.Collada.FileParser.Enums;

using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using ZenviNor.FileFormats.Collada.FileParser.Utils;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    using System.Xml;

    [Serializable]

    [XmlType("bind_material_type")]

    public class BindMaterial : ColladaElement
    {
        private Parameter[] parameterField;

        private InstanceMaterialGeometry[] technique_CommonField;

        private Technique[] techniqueField;

        private Extra[] extraField;

        [XmlElement("param")]

        public Parameter[] Parameter
        {
            get
            {
                return this.parameterField;
            }
            set
            {
                this.parameterField = value;
            }
        }

        /// <summary>
        /// XmlArray with XmlArrayItem reads the instance_material children of the technique_common
        /// wrapper into TechniqueCommon. IsNullable false means a null entry is left out on write
        /// instead of being written as a nil element.
        /// </summary>
        [XmlArray("technique_common")]
        [XmlArrayItem("instance_material", IsNullable = false)]

        public InstanceMaterialGeometry[] TechniqueCommon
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
