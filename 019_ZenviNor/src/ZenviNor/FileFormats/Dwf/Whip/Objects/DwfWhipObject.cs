namespace ZenviNor.FileFormats.Dwf.Whip.Objects
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// The base class for all DWF WHIP objects like contours, colors etc.
    /// </summary>
    [ComVisible(false)]
    public class DwfWhipObject
    {
        private bool _materialized;

        /// <summary>
        /// Gets or sets a value indicating whether this instance is materialized.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is materialized; otherwise, <c>false</c>.
        /// </value>
        public bool IsMaterialized
        {
            get
            {
                return this._materialized;
            }

            protected set
            {
                this._materialized = value;
            }
        }

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.StyleCop.CSharp.ReadabilityRules", "SA1102:QueryClauseMustFollowPreviousClause", Justification = "Ignored.")]
        internal virtual void Accept(WhipVisitor context)
        {
            if (context is null)
            {
                return;
            }

            context.Visit(this);
        }

        internal virtual void ReadPayload(WhipReader inputPort, byte[] data)
        {
        }

        /// <summary>
        /// Defines ReadFrom method behavior.
        /// </summary>
        /// <param name="inputPort">Reader state of the current object.</param>
        /// <param name="reader">Data reader to read the object from.</param>
        internal virtual void ReadFrom(WhipReader inputPort, IWhipDataReader reader)
        {
        }

        internal virtual void ApplyState(IWhipDataReader reader, Matrix43 mat)
        {
        }

        internal virtual void ApplyTransform(Matrix43 mat)
        {
        }
    }
}
