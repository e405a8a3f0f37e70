using System;

namespace GalnoRas.Parser.Templates
{
    /// <summary>
    /// Represents table template item.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class TemplateTable : TemplateItem
    {
        /// <summary>
        /// Layout
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private TemplateTableLayout layout;
        
        /// <summary>
        /// Parameters
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private TemplateTableParameters parameters;
        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateTable"/> class.
        /// </summary>
        /// <param name="layout">Tabular data layout.</param>
        /// <param name="name">Template item name.</param>
        /// <param name="pageIndex">Page index where will be parsed. Null is equals first page.</param>
        /// <param name="useUpperCaseName">Use upper case name to keep in metadata.</param>
        /// <exception cref="ArgumentNullException">layout</exception>
        public TemplateTable(TemplateTableLayout layout, string name, int? pageIndex, bool useUpperCaseName)
            : base(name, pageIndex, useUpperCaseName)
        {
            // Exactly one of Layout or Parameters is set and the other is null, so readers must
            // check which one is present. A bare null argument does not compile, because both
            // constructors accept it. A typed null reaches these checks.
            if (layout == null) { throw new ArgumentNullException("layout"); }

            this.SetLayout(layout);
            // The null is explicit so that a table built from a layout never carries parameters.
            this.SetParameters(null);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateTable" /> class.
        /// </summary>
        /// <param name="parameters">Table layout parameters.</param>
        /// <param name="name">Template item name.</param>
        /// <param name="pageIndex">Page index where will be parsed. Null is equals first page.</param>
        /// <param name="useUpperCaseName">Use upper case name to keep in metadata.</param>
        /// <exception cref="ArgumentNullException">parameters</exception>
        public TemplateTable(TemplateTableParameters parameters, string name, int? pageIndex, bool useUpperCaseName)
            : base(name, pageIndex, useUpperCaseName)
        {
            // The base constructor runs first, so a bad name throws ArgumentException before
            // parameters are checked.
            if (parameters == null) { throw new ArgumentNullException("parameters"); }

            // The null is explicit so that a table built from parameters never carries a layout.
            this.SetLayout(null);
            this.SetParameters(parameters);
        }

        /// <summary>
        /// Gets the layout.
        /// </summary>
        /// <value>The layout.</value>
        public TemplateTableLayout Layout
        {
            get { return this.layout; }
        }

        /// <summary>
        /// Sets the layout.
        /// </summary>
        /// <param name="layout">Layout.</param>
        private void SetLayout(TemplateTableLayout layout)
        {
            this.layout = layout;
        }

        /// <summary>
        /// Gets the parameters.
        /// </summary>
        /// <value>The parameters.</value>
        public TemplateTableParameters Parameters
        {
            get { return this.parameters; }
        }

        /// <summary>
        /// Sets the parameters.
        /// </summary>
        /// <param name="parameters">Parameters.</param>
        private void SetParameters(TemplateTableParameters parameters)
        {
            this.parameters = parameters;
        }
    }
}
