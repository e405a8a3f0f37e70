using System;

namespace GalnoRas.Parser.Templates
{
    /// <summary>
    /// Represents field template.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public sealed class TemplateField : TemplateItem
    {
        /// <summary>
        /// Position
        /// </summary>
        [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
        private TemplatePosition position;
        /// <summary>
        /// Initializes a new instance of the <see cref="TemplateField"/> class.
        /// </summary>
        /// <param name="position">Field value position.</param>
        /// <param name="name">Field template item name.</param>
        /// <param name="pageIndex">Page index.</param>
        /// <param name="useUpperCaseName">Use upper case name to keep in metadata.</param>
        /// <exception cref="ArgumentNullException">position</exception>
        public TemplateField(TemplatePosition position, string name, int? pageIndex, bool useUpperCaseName)
            : base(name, pageIndex, useUpperCaseName)
        {
            // Any TemplatePosition is accepted here. Only a TemplateLinkedPosition gets the extra
            // ordering check, and that check happens in Template, not here.
            if (position == null) { throw new ArgumentNullException("position"); }
            this.SetPosition(position);
        }

        /// <summary>
        /// Gets position.
        /// </summary>
        /// <value>The position.</value>
        public TemplatePosition Position
        {
            get { return this.position; }
        }

        /// <summary>
        /// Sets the position.
        /// </summary>
        /// <param name="position">Position.</param>
        private void SetPosition(TemplatePosition position)
        {
            this.position = position;
        }
    }
}
