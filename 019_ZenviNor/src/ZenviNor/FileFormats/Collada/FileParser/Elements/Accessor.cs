/*
 * Maps a COLLADA accessor_type element onto an object that XmlSerializer fills and writes:
 * repeated param children plus count, offset, source and stride attributes. The constructor sets
 * offset to 0 and stride to 1, the same values as their DefaultValue attributes. A document that
 * omits either attribute therefore reads back as 0 or 1, and those values are skipped on write.
 */
using ZenviNor.FileFormats.Collada.FileParser.Enums;
using ZenviNor.FileFormats.Collada.FileParser.Exceptions;
using ZenviNor.FileFormats.Collada.FileParser.Utils;

using System;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    [Serializable]

    [XmlType("accessor_type")]

    public class Accessor : ColladaElement
    {
        private Parameter[] parameterField;

        private ulong countField;

        private ulong offsetField;

        private string sourceField;

        private ulong strideField;

        /// <summary>
        /// Keep these values equal to the DefaultValue attributes: if they differed, a value equal
        /// to the DefaultValue would be skipped on write and then read back as the constructor
        /// value.
        /// </summary>
        public Accessor()
        {
            this.offsetField = ((ulong)(0UL));
            this.strideField = ((ulong)(1UL));
        }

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
        /// Count has no DefaultValue, so XmlSerializer always writes it, even when it is 0.
        /// </summary>
        [XmlAttribute("count")]

        public ulong Count
        {
            get
            {
                return this.countField;
            }
            set
            {
                this.countField = value;
            }
        }

        [XmlAttribute("offset")]
        [DefaultValue(typeof(ulong), "0")]
        public ulong Offset
        {
            get
            {
                return this.offsetField;
            }
            set
            {
                this.offsetField = value;
            }
        }

        [XmlAttribute(DataType = "anyURI", AttributeName = "source")]

        public string Source
        {
            get
            {
                return this.sourceField;
            }
            set
            {
                this.sourceField = value;
            }
        }

        [XmlAttribute("stride")]
        [DefaultValue(typeof(ulong), "1")]
        public ulong Stride
        {
            get
            {
                return this.strideField;
            }
            set
            {
                this.strideField = value;
            }
        }
    }

}
