/*
 * Holds the icon and color for a comparison annotation, set either to the Comment icon by default
 * or copied from a DraneZo annotation. The copying constructor reads only text annotations,
 * matches their icon to a ComparisonAnnotationIcon member by name, and takes their color.
 */
namespace GalnoRas.Comparison.Pdf.Styles
{
    using DraneZo;
    using DraneZo.Annotations;
    using GalnoRas.Comparison.Pdf.Contracts.Enum;

    /// <summary>
    /// ComparisonAnnotationStyle class 
    /// </summary>
    internal class ComparisonAnnotationStyle : IAnnotationFormat, ComparisonStateBase
    {
        #region Fields

        private ComparisonAnnotationIcon annotationIcon;
        private Color color;
        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="ComparisonAnnotationStyle"/> class.
        /// </summary>
        public ComparisonAnnotationStyle()
        {
            this.AnnotationIcon = ComparisonAnnotationIcon.Comment;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ComparisonAnnotationStyle"/> class. 
        /// </summary>
        /// <param name="obviNornnotation">DraneZo annotation</param>
        public ComparisonAnnotationStyle(Annotation obviNornnotation)
        {
            // A null annotation also fails this check, so it returns here without throwing and
            // leaves icon and color at their type defaults.
            if (!(obviNornnotation is TextAnnotation))
            {
                return;
            }

            var icon = ConvertToComparisonAnnotationIcon(obviNornnotation as TextAnnotation);
            // Null means no enum member's name matched; the icon then keeps the enum's zero value,
            // because this constructor does not run the parameterless one that sets Comment.
            if (icon != null)
            {
                this.AnnotationIcon = (ComparisonAnnotationIcon)icon;
            }

            this.Color = obviNornnotation.Color;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets annotation icon.
        /// </summary>
        public ComparisonAnnotationIcon AnnotationIcon
        {
                get
            {
                return this.annotationIcon;
            }

            set
            {
                this.annotationIcon = value;
            }
        }
        
        /// <summary>
        /// Gets or sets annotation color.
        /// </summary>
        public Color Color
        {
                get
            {
                return this.color;
            }

            set
            {
                this.color = value;
            }
        }
#endregion

#region Methods

/// <summary>
/// Returns a boxed enum value, or null for no match, so the caller can tell the two apart; an icon
/// whose ToString is "Comment" yields ComparisonAnnotationIcon.Comment.
/// </summary>
private static object ConvertToComparisonAnnotationIcon(TextAnnotation textAnnotation)
        {
            foreach (var comparisonAnnotationIcon in System.Enum.GetValues(typeof(ComparisonAnnotationIcon)))
            {
                if (comparisonAnnotationIcon.ToString() == textAnnotation.Icon.ToString())
                {
                    return comparisonAnnotationIcon;
                }
            }

            return null;
        }
#endregion
    }
}
