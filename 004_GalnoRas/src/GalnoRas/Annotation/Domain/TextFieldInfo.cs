/*
 * Holds the field text, font family and font size of an annotation as plain XML-serialized
 * properties, each a direct wrapper over its field; AnnotationInfo inherits these so they are
 * written alongside its own elements.
 */
using System;
using System.Xml.Serialization;

namespace GalnoRas.Annotation.Domain
{
    [Serializable]
    internal class TextFieldInfo
    {
        #region Properties

        private string fieldText;
        /// <summary>
        /// Gets or sets annotation field text
        /// </summary>
        [XmlElement("fieldText")]
        public string FieldText
        {
            get { return this.fieldText; }
            set { this.fieldText = value; }
        }

        private string fontFamily;
        [XmlElement("fontFamily")]
        public string FontFamily
        {
            get { return this.fontFamily; }
            set { this.fontFamily = value; }
        }

        /// <summary>
        /// Nullable, so an unset size stays distinct from a size of zero.
        /// </summary>
        private double? fontSize;
        [XmlElement("fontSize")]
        public double? FontSize
        {
            get { return this.fontSize; }
            set { this.fontSize = value; }
        }
        #endregion
    }
}
