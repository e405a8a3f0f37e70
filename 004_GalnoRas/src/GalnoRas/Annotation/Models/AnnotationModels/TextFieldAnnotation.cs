/*
 * Holds a text field annotation's settings on top of AnnotationBase: box, text, alignment, font,
 * pen, background and opacity. It also gives the type value equality, a hash and a cloning step.
 * The constructor sets Type to TextField. The typed Equals compares base state first and then each
 * property. Equals(object) narrows to the exact runtime type before calling it. GetHashCode folds
 * the same properties into one number, and Clone builds on base.Clone and then assigns property
 * values onto the result.
 */
using System;
using System.Runtime.InteropServices;
using GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Annotations;
using GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties;
using GalnoRas.Annotation.Options;

namespace GalnoRas.Annotation.Models.AnnotationModels
{
    /// <summary>
    ///     Represents text field annotation.
    /// </summary>
    [Serializable]
    [ComVisible(false)]
    public class TextFieldAnnotation : AnnotationBase, ITextFieldAnnotation, IEquatable<TextFieldAnnotation>
    {
        /// <summary>
        /// Colors, sizes, opacity and pen settings are nullable, and null is compared and hashed
        /// like any other value, so two annotations that both leave a color unset are equal on it.
        /// </summary>
        private int? _backgroundColor;
        private Rectangle _box;
        private string _text;
        private HorizontalAlignment _textHorizontalAlignment;
        private int? _fontColor;
        private string _fontFamily;
        private double? _fontSize;
        private double? _opacity;
        private int? _penColor;
        private PenStyle? _penStyle;
        private byte? _penWidth;

        /// <summary>
        ///     Initializes a new instance of the <see cref="TextFieldAnnotation" /> class.
        /// </summary>
        public TextFieldAnnotation()
        {
            // Set once here, so an instance reports TextField from creation; nothing in this class
            // assigns Type again.
            Type = AnnotationType.TextField;
        }

        /// <summary>
        ///     Gets or sets background color
        /// </summary>
        public int? BackgroundColor
        {
            get => _backgroundColor;
            set => _backgroundColor = value;
        }

        /// <summary>
        ///     Gets or sets bounding box <see cref="GalnoRas.Annotation.Models.AnnotationModels.Rectangle" />.
        /// </summary>
        public Rectangle Box
        {
            get => _box;
            set => _box = value;
        }

        /// <summary>
        ///     Gets or sets text.
        /// </summary>
        public string Text
        {
            get => _text;
            set => _text = value;
        }

        /// <summary>
        ///     Gets or sets horizontal alignment for Text
        /// </summary>
        public HorizontalAlignment TextHorizontalAlignment
        {
            get => _textHorizontalAlignment;
            set => _textHorizontalAlignment = value;
        }

        /// <summary>
        ///     Gets or sets font color
        /// </summary>
        /// <value>The font color.</value>
        public int? FontColor
        {
            get => _fontColor;
            set => _fontColor = value;
        }

        /// <summary>
        ///     Gets or sets font family name.
        /// </summary>
        public string FontFamily
        {
            get => _fontFamily;
            set => _fontFamily = value;
        }

        /// <summary>
        ///     Gets or sets font size.
        /// </summary>
        public double? FontSize
        {
            get => _fontSize;
            set => _fontSize = value;
        }

        /// <summary>
        ///     Gets or sets opacity of drawing.
        /// </summary>
        public double? Opacity
        {
            get => _opacity;
            set => _opacity = value;
        }

        /// <summary>
        ///     Gets or sets pen color.
        /// </summary>
        public int? PenColor
        {
            get => _penColor;
            set => _penColor = value;
        }

        /// <summary>
        ///     Gets or sets pen style.
        /// </summary>
        public PenStyle? PenStyle
        {
            get => _penStyle;
            set => _penStyle = value;
        }

        /// <summary>
        ///     Gets or sets pen width.
        /// </summary>
        public byte? PenWidth
        {
            get => _penWidth;
            set => _penWidth = value;
        }

        public bool Equals(TextFieldAnnotation other)
        {
            // A null argument is unequal, and the reference check that follows skips the
            // field-by-field comparison when an instance is compared with itself.
            if (other == null)
            {
                return false;
            }

            if (ReferenceEquals(this, other))
            {
                return true;
            }

            // Conditions are joined with &&, so the first mismatch ends the check. Nullable ints
            // and enums use ==, where two nulls are equal and null never equals a value. Strings
            // use ==, an ordinal value comparison. FontSize and Opacity go through
            // Nullable.Equals, which compares with Double.Equals, so two NaN values count as equal
            // where == would call them different.
            return base.Equals(other) && BackgroundColor == other.BackgroundColor && Box.Equals(other.Box) &&
                   Text == other.Text && TextHorizontalAlignment == other.TextHorizontalAlignment &&
                   FontColor == other.FontColor && FontFamily == other.FontFamily &&
                   Nullable.Equals(FontSize, other.FontSize) &&
                   Nullable.Equals(Opacity, other.Opacity) && PenColor == other.PenColor && PenStyle == other.PenStyle &&
                   PenWidth == other.PenWidth;
        }

        /// <summary>
        /// Only an object of exactly the same runtime type reaches the typed comparison, so an
        /// instance of a subclass never equals one of this class through this path, even with
        /// matching values.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            if (obj.GetType() != GetType())
            {
                return false;
            }

            return Equals((TextFieldAnnotation) obj);
        }

        public override int GetHashCode()
        {
            // unchecked lets the multiply-and-xor wrap on overflow instead of throwing in a
            // checked build. Each step multiplies the running value by 397 and xors in the next
            // property's hash. A null string adds 0, and so does a nullable with no value.
            unchecked
            {
                var hashCode = base.GetHashCode();
                hashCode = (hashCode * 397) ^ BackgroundColor.GetHashCode();
                hashCode = (hashCode * 397) ^ Box.GetHashCode();
                hashCode = (hashCode * 397) ^ (Text != null ? Text.GetHashCode() : 0);
                // The enum's numeric value serves directly as its hash.
                hashCode = (hashCode * 397) ^ (int) TextHorizontalAlignment;
                hashCode = (hashCode * 397) ^ FontColor.GetHashCode();
                hashCode = (hashCode * 397) ^ (FontFamily != null ? FontFamily.GetHashCode() : 0);
                hashCode = (hashCode * 397) ^ FontSize.GetHashCode();
                hashCode = (hashCode * 397) ^ Opacity.GetHashCode();
                hashCode = (hashCode * 397) ^ PenColor.GetHashCode();
                hashCode = (hashCode * 397) ^ PenStyle.GetHashCode();
                hashCode = (hashCode * 397) ^ PenWidth.GetHashCode();
                return hashCode;
            }
        }

        public override object Clone()
        {
            // If base.Clone does not give a TextFieldAnnotation, a new default instance is
            // returned that carries none of this instance's values.
            var annotation = base.Clone() as TextFieldAnnotation;
            if (annotation == null)
            {
                return new TextFieldAnnotation();
            }

            // Values are assigned as read from this instance, so the string properties of the
            // clone point at the same string objects.
            annotation.Opacity = Opacity;
            annotation.Box = Box;
            annotation.BackgroundColor = BackgroundColor;
            annotation.Text = Text;
            annotation.PenColor = PenColor;
            annotation.PenStyle = PenStyle;
            annotation.PenWidth = PenWidth;
            annotation.FontSize = FontSize;
            annotation.FontFamily = FontFamily;
            annotation.FontColor = FontColor;
            return annotation;
        }
    }
}
