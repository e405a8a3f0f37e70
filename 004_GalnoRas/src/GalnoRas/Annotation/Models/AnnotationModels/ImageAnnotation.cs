namespace GalnoRas.Annotation.Models.AnnotationModels
{
    using System;
    using System.IO;
    using System.Runtime.InteropServices;
    using System.Text.RegularExpressions;
    using GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Annotations;
    using GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties;
    using GalnoRas.Annotation.Options;

    /// <summary>
    /// Represents the Image annotation<br/> definition.
    /// </summary>
    [Serializable, ComVisible(false)]
    public class ImageAnnotation : AnnotationBase, IImageAnnotation, IAngle, IBox, IOpacity, IEquatable<ImageAnnotation>
    {
        public ImageAnnotation()
        {
            // Fixes the kind at construction; a default instance returned by Clone still reports
            // Image.
            this.Type = AnnotationType.Image;
        }


        /// <summary>
        /// Gets or sets the box.
        /// </summary>
        public Rectangle Box { get; set; }

        /// <summary>
        /// Gets or sets image path.
        /// </summary>
        public string ImagePath { get; set; }

        /// <summary>
        /// Gets or sets image data.
        /// </summary>
        public string ImageData { get; set; }

        /// <summary>
        /// Gets image extension.
        /// </summary>
        public string ImageExtension => Regex.Match(ImagePath, @"\w+$").ToString();

        /// <summary>
        /// Gets or sets the opacity.
        /// </summary>
        public double? Opacity { get; set; }

        /// <summary>
        /// Gets or sets the angle.
        /// </summary>
        public double? Angle { get; set; }

        /// <summary>
        /// Gets or sets the z-index.
        /// </summary>
        public int ZIndex { get; set; }

        /// <summary>
        /// Gets the image.
        /// </summary>
        public System.Drawing.Image GetImage()
        {
            // ImageData must hold Base64 text. Null throws ArgumentNullException, malformed text
            // throws FormatException, and bytes that are not a recognised image make FromStream
            // throw ArgumentException. The stream is not disposed here because GDI+ needs it open
            // for as long as the returned Image is in use.
            return System.Drawing.Image.FromStream(new MemoryStream(Convert.FromBase64String(this.ImageData)));
        }

        /// <summary>
        /// Indicates whether other object equals to current one.
        /// </summary>
        public bool Equals(ImageAnnotation other)
        {
            if (other == null)
                return false;

            if (object.ReferenceEquals(this, other))
                return true;            

            // ImagePath and ImageData compare by ordinal string value, and two nulls count as
            // equal.
            return base.Equals(other)
                && object.Equals(this.Box, other.Box)
                && this.ImagePath == other.ImagePath
                && this.ImageData == other.ImageData
                && Nullable.Equals(this.Opacity, other.Opacity)
                && Nullable.Equals(this.Angle, other.Angle);
        }

        /// <summary>
        /// Indicates whether other object equals to current one.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
                return false;

            if (object.ReferenceEquals(this, obj))
                return true;

            // Requiring the exact runtime type keeps equality symmetric with subclasses.
            if (obj.GetType() != this.GetType())
                return false;

            return ((IEquatable<ImageAnnotation>)this).Equals((ImageAnnotation)obj);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                int hashCode = base.GetHashCode();
                hashCode = (hashCode * 397) ^ this.Box.GetHashCode();
                hashCode = (hashCode * 397) ^ (this.ImagePath != null ? this.ImagePath.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.ImageData != null ? this.ImageData.GetHashCode() : 0);
                // Null Opacity and Angle contribute 0, the same value a null nullable hashes to
                // anyway.
                hashCode = (hashCode * 397) ^ (this.Opacity.HasValue ? this.Opacity.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ (this.Angle.HasValue ? this.Angle.GetHashCode() : 0);
                return hashCode;
            }
        }

        /// <summary>
        /// Creates a new object that is a copy of the current instance.
        /// </summary>
        public override object Clone()
        {
            var clone = base.Clone() as ImageAnnotation;

            // If the base copy is not an ImageAnnotation, a default instance comes back with none
            // of these values.
            if (clone == null)
            return new ImageAnnotation();

            clone.Opacity = this.Opacity;
            clone.Box = this.Box;
            clone.ImagePath = this.ImagePath;
            // Strings are immutable, so sharing the same instance cannot let one object alter the
            // other's image data.
            clone.ImageData = this.ImageData;
            return clone;
        }
    }
}
