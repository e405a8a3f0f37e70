using System;
using System.Xml.Serialization;

namespace GalnoRas.Annotation.Domain
{
    /// <summary>
    /// XmlSerializer must know every concrete type that may be stored in the object-typed
    /// StateBefore. PdfTextDefaultState is declared here for that. Any other type assigned there
    /// makes serialization throw InvalidOperationException.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(GalnoRas.Annotation.Projects.Pdf.Models.PdfTextDefaultState))]
    
    internal sealed class AnnotationInfo : TextFieldInfo
    {
        #region Properties

        /// <summary>
        /// Kept as a plain string, with no format check on set.
        /// </summary>
        private string guid;
        /// <summary>
        /// Gets or sets Guid
        /// </summary>
        [XmlElement("guid")]
        public string Guid
        {
            get { return this.guid; }
            set { this.guid = value; }
        }

        private long documentGuid;
        /// <summary>
        /// Gets or sets document unique identifier
        /// </summary>
        [XmlElement("documentGuid")]
        public long DocumentGuid
        {
            get { return this.documentGuid; }
            set { this.documentGuid = value; }
        }

        private string text;
        /// <summary>
        /// Gets or sets text
        /// </summary>
        [XmlElement("text")]
        public string Text
        {
            get { return this.text; }
            set { this.text = value; }
        }

        private string creatorGuid;
        /// <summary>
        /// Gets or sets Creator Guid
        /// </summary>
        [XmlElement("creatorGuid")]
        public string CreatorGuid
        {
            get { return this.creatorGuid; }
            set { this.creatorGuid = value; }
        }

        private string creatorName;
        /// <summary>
        /// Gets or sets Name of Creator
        /// </summary>
        [XmlElement("creatorName")]
        public string CreatorName
        {
            get { return this.creatorName; }
            set { this.creatorName = value; }
        }

        private string creatorEmail;
        /// <summary>
        /// Gets or sets Email of Creator
        /// </summary>
        [XmlElement("creatorEmail")]
        public string CreatorEmail
        {
            get { return this.creatorEmail; }
            set { this.creatorEmail = value; }
        }

        /// <summary>
        /// Rectangle is a struct, so the getter returns a copy. Assign a whole new Rectangle, since
        /// Box.X = ... does not compile.
        /// </summary>
        private Rectangle box;
        /// <summary>
        /// Gets or sets Bound
        /// </summary>
        [XmlElement("box")]
        public Rectangle Box
        {
            get { return this.box; }
            set { this.box = value; }
        }

        /// <summary>
        /// A nullable member that is null is written as an element marked xsi:nil rather than being
        /// left out.
        /// </summary>
        private int? pageNumber;
        /// <summary>
        /// Gets or sets pageNumber
        /// </summary>
        [XmlElement("pageNumber")]
        public int? PageNumber
        {
            get { return this.pageNumber; }
            set { this.pageNumber = value; }
        }

        /// <summary>
        /// Point? is a nullable struct, so null means no position is set. Change it by assigning a
        /// new Point.
        /// </summary>
        private Point? annotationPosition;
        /// <summary>
        /// Gets or sets annotationPosition
        /// </summary>
        [XmlElement("annotationPosition")]
        public Point? AnnotationPosition
        {
            get { return this.annotationPosition; }
            set { this.annotationPosition = value; }
        }

        private string svgPath;
        /// <summary>
        /// Gets or sets annotation svg path
        /// </summary>
        [XmlElement("svgPath")]
        public string SvgPath
        {
            get { return this.svgPath; }
            set { this.svgPath = value; }
        }

        /// <summary>
        /// The XML element is "type", not the property name. Renaming the property leaves stored
        /// XML readable, but renaming the element does not. The enum is written by member name.
        /// </summary>
        private AnnotationType annotationKind;
        /// <summary>
        /// Gets or sets type
        /// </summary>
        [XmlElement("type")]
        public AnnotationType AnnotationKind
        {
            get { return this.annotationKind; }
            set { this.annotationKind = value; }
        }

        private AnnotationAccess? accessLevel;
        /// <summary>
        /// Gets or sets AnnotationAccess Enum
        /// </summary>
        [XmlElement("access")]
        public AnnotationAccess? AccessLevel
        {
            get { return this.accessLevel; }
            set { this.accessLevel = value; }
        }

        /// <summary>
        /// Each reply is written as its own repeated "replies" element with no wrapper. A null
        /// array and an empty array both write nothing.
        /// </summary>
        private AnnotationReplyInfo[] replies;
        /// <summary>
        /// Gets or sets reply information
        /// </summary>
        [XmlElement("replies")]
        public AnnotationReplyInfo[] Replies
        {
            get { return this.replies; }
            set { this.replies = value; }
        }

        /// <summary>
        /// Only Get/Set methods expose this field, and XmlSerializer writes only public properties
        /// and fields. So the creation time is not in the XML and reads back as DateTime.MinValue.
        /// </summary>
        private DateTime created;
        /// <summary>
        /// Gets created date and time
        /// </summary>
        /// <returns>returns created date and time</returns>
        public DateTime GetCreated()
        {
            return this.created;
        }
        /// <summary>
        /// Sets created date and time
        /// </summary>
        /// <param name="value">created date and time</param>
        public void SetCreated(DateTime value)
        {
            this.created = value;
        }

        private int? fontColor;
        /// <summary>
        /// Gets or sets font color
        /// </summary>
        [XmlElement("fontColor")]
        public int? FontColor
        {
            get { return this.fontColor; }
            set { this.fontColor = value; }
        }

        /// <summary>
        /// Color of the pen.
        /// </summary>
        private int? penColor;
        /// <summary>
        /// Gets or sets pen color
        /// </summary>
        [XmlElement("penColor")]
        public int? PenColor
        {
            get { return this.penColor; }
            set { this.penColor = value; }
        }

        /// <summary>
        /// Pen width
        /// </summary>
        private byte? penWidth;
        /// <summary>
        /// Gets or sets pen width
        /// </summary>
        [XmlElement("penWidth")]
        public byte? PenWidth
        {
            // Stored as a byte, so widths range from 0 to 255.
            get { return this.penWidth; }
            set { this.penWidth = value; }
        }

        /// <summary>
        /// Pen style code.
        /// </summary>
        private byte? penStyleCode;
        /// <summary>
        /// Gets or sets pen style
        /// </summary>
        [XmlElement("penStyle")]
        public byte? PenStyleCode
        {
            get { return this.penStyleCode; }
            set { this.penStyleCode = value; }
        }

        /// <summary>
        /// XmlIgnore takes precedence over XmlElement, so only the "penStyle" byte is written. This
        /// property is a typed view over that same byte.
        /// </summary>
        [XmlElement("penStyleEnum")]
        [XmlIgnore]
        public PenStyleKey? PenStyle
        {
            // Enum casts never validate, so a stored code with no matching PenStyleKey member
            // still comes back as a value. Null stays null.
            get { return (PenStyleKey?)this.PenStyleCode; }
            set
            {
                // Null clears the code; any other value is stored as its byte.
                this.PenStyleCode = value.HasValue ? (byte?)value.GetValueOrDefault() : default(byte?);
            }
        }

        /// <summary>
        /// Background color.
        /// </summary>
        private int? backgroundColor;
        /// <summary>
        /// Gets or sets background color
        /// </summary>
        [XmlElement("backgroundColor")]
        public int? BackgroundColor
        {
            get { return this.backgroundColor; }
            set { this.backgroundColor = value; }
        }

        /// <summary>
        /// Opacity.
        /// </summary>
        private double? opacity;
        /// <summary>
        /// Gets or sets opacity
        /// </summary>
        [XmlElement("opacity")]
        public double? Opacity
        {
            get { return this.opacity; }
            set { this.opacity = value; }
        }

        /// <summary>
        /// State of the annotation before modification.
        /// </summary>
        private object stateBefore;
        /// <summary>
        /// Gets or sets state before modification
        /// </summary>
        [XmlElement("stateBefore")]
        public object StateBefore
        {
            get { return this.stateBefore; }
            set { this.stateBefore = value; }
        }

        /// <summary>
        /// Angle
        /// </summary>
        private double? angle;
        /// <summary>
        /// Gets or sets angle
        /// </summary>
        [XmlElement("angle")]
        public double? Angle
        {
            get { return this.angle; }
            set { this.angle = value; }
        }

        /// <summary>
        /// Squiggly style color.
        /// </summary>
        private double? squigglyColor;
        /// <summary>
        /// Gets or sets squiggly color
        /// </summary>
        [XmlElement("squigglyColor")]
        public double? SquigglyColor
        {
            get { return this.squigglyColor; }
            set { this.squigglyColor = value; }
        }

        /// <summary>
        /// Like the creation time, z-order sits behind methods, so it is not serialized and reads
        /// back as null.
        /// </summary>
        private int? zOrder;
        /// <summary>
        /// Gets z-order
        /// </summary>
        /// <returns>returns z-order</returns>
        public int? GetZOrder()
        {
            return this.zOrder;
        }
        /// <summary>
        /// Sets z-order
        /// </summary>
        /// <param name="value">Z-order</param>
        public void SetZOrder(int? value)
        {
            this.zOrder = value;
        }

        #endregion
    }
}
