using System;

namespace GalnoRas.Parser.Templates
{
    /// <summary>
    /// Represents a field template item.
    /// </summary>
    public sealed class TemplateField : TemplateItem
    {
        private TemplatePosition position;
        private bool isHidden;
        private string value;

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateField"/> class
        /// and sets <see cref="TemplateItem.UseUpperCaseName"/> to <b>true</b>.
        /// </summary>
        /// <param name="position">The field position.</param>
        /// <param name="name">The name of the item.</param>
        /// <param name="pageWidth">The width of page that was used to create the item.</param>
        public TemplateField(TemplatePosition position, string name, double? pageWidth) : this(position, name, pageWidth, true)
        {
            if (position == null)
                throw new ArgumentNullException(nameof(position));

            SetPosition(position);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateField"/> class.
        /// </summary>
        /// <param name="position">The field position.</param>
        /// <param name="name">The name of the item.</param>
        /// <param name="pageWidth">The width of page that was used to create the item.</param>
        /// <param name="useUpperCaseName">True, if the name of the item should be converted to upper case.</param>
        public TemplateField(TemplatePosition position, string name, double? pageWidth, bool useUpperCaseName) : base(name, pageWidth, useUpperCaseName)
        {
            if (position == null)
                throw new ArgumentNullException(nameof(position));

            SetPosition(position);
            this.isHidden = false;
        }

        /// <summary>
        /// Gets the field position.
        /// </summary>
        public TemplatePosition Position => position;

        private void SetPosition(TemplatePosition value)
        {
            position = value;
        }

        /// <summary>
        /// Gets a value indicating whether the field must be ignored during the extraction.
        /// </summary>
        public bool IsHidden
        {
            get => isHidden;
            set => isHidden = value;
        }

        /// <summary>
        /// Gets or sets the field value.
        /// </summary>
        public string Value
        {
            get => value;
            set => this.value = value;
        }

        /// <summary>
        /// Builds a new field rather than changing this one. The value and the hidden flag are
        /// copied, while the position is scaled by its own rules.
        /// </summary>
        public override TemplateItem Scale(double factor)
        {
            var newPosition = this.Position.ScaleBy(factor);
            // A missing page width stays null instead of being scaled.
            var newPageWidth = this.PageWidth != null ? this.PageWidth * factor : (double?)null;
            var newName = this.Name;

            var result = new TemplateField(newPosition, newName, newPageWidth, this.UseUpperCaseName);
            result.Value = this.Value;
            result.IsHidden = this.IsHidden;

            return result;
        }
    }
}
