namespace GalnoRas.Annotation.Models.AnnotationModels
{
    using System;
    using System.Collections.Generic;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Xml.Serialization;
    using GalnoRas.Annotation.Models.AnnotationModels;
    using GalnoRas.Annotation.Models.AnnotationModels.Interfaces;
    using GalnoRas.Annotation.Models.FormatSpecificComponents.Pdf;
    using GalnoRas.Annotation.Options;
    using GalnoRas.Annotation.Projects.Cells.Models;
    using GalnoRas.Annotation.Projects.Pdf.Models;
    using GalnoRas.Annotation.Projects.Slides.Models;

    /// <summary>
    /// Base class for all annotations.
    /// </summary>
    [Serializable]
    [XmlInclude(typeof(AreaAnnotation))]
    [XmlInclude(typeof(ArrowAnnotation))]
    [XmlInclude(typeof(DistanceAnnotation))]
    [XmlInclude(typeof(EllipseAnnotation))]
    [XmlInclude(typeof(HighlightAnnotation))]
    [XmlInclude(typeof(ImageAnnotation))]
    [XmlInclude(typeof(LinkAnnotation))]
    [XmlInclude(typeof(PointAnnotation))]
    [XmlInclude(typeof(PolylineAnnotation))]
    [XmlInclude(typeof(ReplacementAnnotation))]
    [XmlInclude(typeof(ResourcesRedactionAnnotation))]
    [XmlInclude(typeof(StrikeoutAnnotation))]
    [XmlInclude(typeof(TextFieldAnnotation))]
    [XmlInclude(typeof(TextRedactionAnnotation))]
    [XmlInclude(typeof(UnderlineAnnotation))]
    [XmlInclude(typeof(WatermarkAnnotation))]
    [XmlInclude(typeof(DropdownComponent))]
    [XmlInclude(typeof(CheckBoxComponent))]
    [XmlInclude(typeof(ButtonComponent))]
    [XmlInclude(typeof(SquigglyAnnotation))]
    [XmlInclude(typeof(SearchTextFragment))]
    [ComVisible(false)]
    public abstract class AnnotationBase : ICloneable, IEquatable<AnnotationBase>
    {
        /// <summary>
        /// Shared by every annotation kind, so instances of all subclasses draw their ids from one
        /// sequence starting at 1.
        /// </summary>
        private static int _idCounter;

        /// <summary>
        /// Interlocked keeps automatically assigned ids distinct when annotations are created on
        /// several threads at once.
        /// </summary>
        private int _currentId = Interlocked.Increment(ref _idCounter);

        protected AnnotationBase()
        {
        }

        /// <summary>
        /// Gets or sets Annotation ID.
        /// </summary>
        /// <value>Annotation ID.</value>
        public int Id
        {
            get => this._currentId;
            // Setting the id bypasses the counter, so an assigned id can repeat one handed out
            // automatically.
            set => this._currentId = value;
        }

        /// <summary>
        /// Gets or sets date annotation was created.
        /// </summary>
        /// <value>Creation datetime stamp.</value>
        public DateTime CreatedOn { get; set; }

        /// <summary>
        /// Gets or sets annotation message.
        /// </summary>
        /// <value>Annotation message.</value>
        public string Message { get; set; }

        /// <summary>
        /// Gets or sets annotated page number.
        /// </summary>
        /// <value>Annotation page number.</value>
        public int? PageNumber { get; set; }

        /// <summary>
        /// Gets or sets annotation replies.
        /// </summary>
        /// <value>Annotation replies.</value>
        public List<Reply> Replies { get; set; } = new List<Reply>();

        /// <summary>
        /// Gets or sets the state of the shape before annotation.
        /// </summary>
        [XmlElement(typeof(List<DefaultShapeState>))]
        [XmlElement(typeof(string))]
        [XmlElement(typeof(CellDefaultState[]))]
        [XmlElement(typeof(PdfTextDefaultState))]
        public object StateBeforeAnnotation { get; set; }

        /// <summary>
        /// Gets or sets type of annotation.
        /// </summary>
        /// <value>Annotation type.</value>
        public AnnotationType Type { get; set; }

        /// <summary>
        /// Gets or sets user details.
        /// </summary>
        /// <value>Annotation user.</value>
        public User User { get; set; }

        /// <summary>
        /// Indicates whether the current <see cref="AnnotationBase"/> is equal to another one.
        /// </summary>
        /// <param name="other">
        /// A <see cref="AnnotationBase"/> to compare with this <see cref="AnnotationBase"/>.
        /// </param>
        /// <returns>
        /// <see langword="true"/> if the target <paramref name="other"/> is equal to this
        /// <see cref="AnnotationBase"/>; <see langword="false"/> otherwise.
        /// </returns>
        public bool Equals(AnnotationBase other)
        {
            if (other is null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Only message, page and type decide equality. Id, CreatedOn, User, Replies and
            // StateBeforeAnnotation are ignored, so two annotations with different ids can compare
            // equal.
            return this.Message == other.Message
                   && this.PageNumber == other.PageNumber
                   && this.Type == other.Type;
        }

        /// <summary>
        /// Indicates whether the another instance is equal to this based on equality of the
        /// respective members.
        /// </summary>
        /// <param name="obj">An <see cref="object"/> to test with this instance.</param>
        /// <returns>
        /// <see langword="true"/> if the members evaluate as equals; <see langword="false"/>
        /// otherwise.
        /// </returns>
        public override bool Equals(object obj)
        {
            if (obj is null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            // Objects of different runtime types never compare equal through this overload, even
            // when the compared fields match.
            if (obj.GetType() != this.GetType())
            {
                return false;
            }

            return this.Equals((AnnotationBase) obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = this.Message != null
                    ? this.Message.GetHashCode() * 397
                    : 0;

                // The hash is built from the same three fields as Equals, so equal annotations
                // hash alike, and unchecked lets the multiplications wrap instead of throwing. For
                // example, a null message and page 2 give (0 ^ 2) * 397 = 794, which is then XORed
                // with the type value.
                hashCode = (hashCode ^ this.PageNumber.GetHashCode()) * 397 ^ (int) this.Type;

                return hashCode;
            }
        }

        /// <inheritdoc />
        public virtual object Clone()
        {
            // MemberwiseClone is shallow, so User, StateBeforeAnnotation and other reference
            // members stay shared with the original.
            var clone = this.MemberwiseClone() as AnnotationBase;

            if (clone is null)
            {
                return null;
            }

            // The clone gets a new list holding reply.Clone() results, so adding or removing
            // replies on the clone leaves the original's list unchanged.
            var replies = new List<Reply>();
            foreach (var reply in clone.Replies)
            {
                replies.Add(reply.Clone() as Reply);
            }

            clone.Replies = replies;

            return clone;
        }
    }
}
