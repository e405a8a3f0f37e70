using System;

namespace GalnoRas.Parser.Templates
{
    /// <summary>
    /// Represents table to find.
    /// </summary>
    public sealed class TemplateTable : TemplateItem
    {
        /// <summary>
        /// Exactly one of layout and parameters is non-null once a constructor finishes, and Scale
        /// relies on this to pick its branch.
        /// </summary>
        TemplateTableLayout layout;
        TemplateTableParameters parameters;

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateTable"/> class.
        /// </summary>
        /// <param name="layout">Table layout.</param>
        /// <param name="name">Name.</param>
        /// <param name="pageWidth">
        /// Width of the template page.
        /// Used to scale the template when document pages have different widths.
        /// </param>
        /// <param name="useUpperCaseName">
        /// If <b>true</b> then table name returned in results is always uppercase.
        /// </param>
        public TemplateTable(TemplateTableLayout layout, string name, double? pageWidth, bool useUpperCaseName)
            : base(name, pageWidth, useUpperCaseName)
        {
            // The check runs after the base constructor, so name and page width are already stored
            // when it throws.
            if (layout == null)
                throw new ArgumentNullException("layout");

            // Clearing parameters keeps the rule that a table has either a layout or parameters,
            // never both.
            Layout_set(layout);
            Parameters_set(null);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateTable"/> class.
        /// </summary>
        /// <param name="parameters">Table parameters.</param>
        /// <param name="name">Name.</param>
        /// <param name="pageWidth">
        /// Width of the template page.
        /// Used to scale the template when document pages have different widths.
        /// </param>
        public TemplateTable(TemplateTableParameters parameters, string name, double? pageWidth)
            : this(parameters, name, pageWidth, true)
        {
            // The chained constructor has already checked and stored parameters, so these lines
            // repeat work it did.
            if (parameters == null)
                throw new ArgumentNullException("parameters");

            Layout_set(null);
            Parameters_set(parameters);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateTable"/> class.
        /// </summary>
        /// <param name="parameters">Table parameters.</param>
        /// <param name="name">Name.</param>
        /// <param name="pageWidth">
        /// Width of the template page.
        /// Used to scale the template when document pages have different widths.
        /// </param>
        /// <param name="useUpperCaseName">
        /// If <b>true</b> then table name returned in results is always uppercase.
        /// </param>
        public TemplateTable(TemplateTableParameters parameters, string name, double? pageWidth, bool useUpperCaseName)
            : base(name, pageWidth, useUpperCaseName)
        {
            // Parameters-based tables always have a null layout, so Scale takes the
            // ScaleParameters path for them.
            if (parameters == null)
                throw new ArgumentNullException("parameters");

            Layout_set(null);
            Parameters_set(parameters);
        }

        /// <summary>
        /// Gets table layout.
        /// </summary>
        public TemplateTableLayout Layout
        {
            get { return layout; }
        }

        void Layout_set(TemplateTableLayout value)
        {
            layout = value;
        }

        /// <summary>
        /// Gets table parameters.
        /// </summary>
        public TemplateTableParameters Parameters
        {
            get { return parameters; }
        }

        void Parameters_set(TemplateTableParameters value)
        {
            parameters = value;
        }

        /// <summary>
        /// Returns scaled item
        /// </summary>
        /// <param name="factor">Scale factor</param>
        /// <returns>A scaled item</returns>
        public override TemplateItem Scale(double factor)
        {
            // A null PageWidth stays null after multiplication, since lifted arithmetic on double?
            // yields null.
            if (Layout != null)
                return new TemplateTable(Layout.ScaleLayout(factor), Name, PageWidth * factor, UseUpperCaseName);

            // Parameters is non-null here because every constructor sets either a layout or
            // parameters.
            return new TemplateTable(Parameters.ScaleParameters(factor), Name, PageWidth * factor, UseUpperCaseName);
        }
    }
}
