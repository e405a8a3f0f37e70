/*
 * Holds one contributor entry as plain strings. Each property maps one child element by name;
 * XmlSerializer sets the property while reading and reads it back while writing. The class adds no
 * behaviour beyond these mappings.
 */
using System;
using System.Xml.Serialization;

namespace ZenviNor.FileFormats.Collada.FileParser.Elements
{
    /// <summary>
    /// AnonymousType = true makes the serializer treat this as an inline type with no schema type
    /// name of its own, unlike Cone, which is named cone_type.
    /// </summary>
    [Serializable]
    [XmlType(AnonymousType = true)]
    public class Contributor : ColladaElement
    {
        private string author;

        private string authorEmail;

        private string authorWebsite;

        private string authoringTool;

        private string comments;

        private string copyright;

        private string sourceData;

        /// <summary>
        /// Any element missing from the input leaves its property null, so code that reads these
        /// values must allow for null on every one of them.
        /// </summary>
        [XmlElement("author")]
        public string Author
        {
            get
            {
                return author;
            }
            set
            {
                author = value;
            }
        }

        [XmlElement("author_email")]
        public string AuthorEmail
        {
            get
            {
                return authorEmail;
            }
            set
            {
                authorEmail = value;
            }
        }

        /// <summary>
        /// The anyURI data type only marks the schema type; the value stays as text and is not
        /// turned into a Uri object, and the same holds for SourceData below.
        /// </summary>
        [XmlElement(DataType = "anyURI", ElementName = "author_website")]
        public string AuthorWebsite
        {
            get
            {
                return authorWebsite;
            }
            set
            {
                authorWebsite = value;
            }
        }

        [XmlElement("authoring_tool")]
        public string AuthoringTool
        {
            get
            {
                return authoringTool;
            }
            set
            {
                authoringTool = value;
            }
        }

        [XmlElement("comments")]
        public string Comments
        {
            get
            {
                return comments;
            }
            set
            {
                comments = value;
            }
        }

        [XmlElement("copyright")]
        public string Copyright
        {
            get
            {
                return copyright;
            }
            set
            {
                copyright = value;
            }
        }

        [XmlElement(DataType = "anyURI", ElementName = "source_data")]
        public string SourceData
        {
            get
            {
                return sourceData;
            }
            set
            {
                sourceData = value;
            }
        }
    }
}
