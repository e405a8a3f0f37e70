/*
 * Describes a COLLADA asset element for XmlSerializer, with a plain backing field for each child
 * element. The only constructor default is the up axis, Y_UP, which matches its DefaultValue.
 * Reference-typed members get no default and stay null when their element is absent. The DateTime
 * members are value types, so they always hold a value.
 */
using ZenviNor.FileFormats.Collada.FileParser.Enums;

using System;
using System.Xml.Serialization;
using System.Xml.Schema;
using System.ComponentModel;
using ZenviNor.FileFormats.Collada.FileParser.Utils;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    using System.Xml;

    [Serializable]

    [XmlType(AnonymousType = true)]

    public class Asset : ColladaElement
    {
        private EnumUpAxis upAxisField;

        private string keywordsField;

        private Coverage coverageField;

        private Contributor[] contributorField;

        private System.DateTime createdField;

        private System.DateTime modifiedField;

        private string revisionField;

        private string subjectField;

        private string titleField;

        private AssetUnit unitField;

        private Extra[] extraField;

        /// <summary>
        /// Y_UP must stay equal to the DefaultValue on UpAxis: an asset without up_axis then reads
        /// as Y_UP, and a Y_UP value is not written out.
        /// </summary>
        public Asset()
        {
            this.upAxisField = EnumUpAxis.Y_UP;
        }

        [XmlElement("up_axis")]
        [DefaultValue(EnumUpAxis.Y_UP)]
        public EnumUpAxis UpAxis
        {
            get
            {
                return this.upAxisField;
            }
            set
            {
                this.upAxisField = value;
            }
        }

        [XmlElement(DataType = "token", ElementName = "keywords")]

        public string Keywords
        {
            get
            {
                return this.keywordsField;
            }
            set
            {
                this.keywordsField = value;
            }
        }

        [XmlElement("coverage")]

        public Coverage Coverage
        {
            get
            {
                return this.coverageField;
            }
            set
            {
                this.coverageField = value;
            }
        }

        /// <summary>
        /// XmlElement on an array flattens it, so each contributor element sits directly under
        /// asset with no wrapping element and becomes one array entry.
        /// </summary>
        [XmlElement("contributor")]

        public Contributor[] Contributor
        {
            get
            {
                return this.contributorField;
            }
            set
            {
                this.contributorField = value;
            }
        }

        /// <summary>
        /// Created and Modified are non-nullable DateTime values with no DefaultValue and no
        /// Specified flag, so XmlSerializer always writes them. An asset read without them holds
        /// DateTime.MinValue, and that value is then written back out.
        /// </summary>
        [XmlElement("created")]

        public System.DateTime Created
        {
            get
            {
                return this.createdField;
            }
            set
            {
                this.createdField = value;
            }
        }

        [XmlElement("modified")]

        public System.DateTime Modified
        {
            get
            {
                return this.modifiedField;
            }
            set
            {
                this.modifiedField = value;
            }
        }

        [XmlElement("revision")]

        public string Revision
        {
            get
            {
                return this.revisionField;
            }
            set
            {
                this.revisionField = value;
            }
        }

        [XmlElement("subject")]

        public string Subject
        {
            get
            {
                return this.subjectField;
            }
            set
            {
                this.subjectField = value;
            }
        }

        [XmlElement("title")]

        public string Title
        {
            get
            {
                return this.titleField;
            }
            set
            {
                this.titleField = value;
            }
        }

        /// <summary>
        /// The unit child is an AssetUnit whose own constructor supplies the meter and name
        /// defaults when the element is present; when it is absent this stays null.
        /// </summary>
        [XmlElement("unit")]

        public AssetUnit Unit
        {
            get
            {
                return this.unitField;
            }
            set
            {
                this.unitField = value;
            }
        }

        /// <summary>
        /// This property is named Extras, while the other element classes here expose the same
        /// repeated extra children as Extra. Code that walks extras across element types must use
        /// both names.
        /// </summary>
        [XmlElement("extra")]

        public Extra[] Extras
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
