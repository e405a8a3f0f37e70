using System.Collections.Generic;
using Aspose.Css.Model.Type;

    internal sealed partial class OverflowStyleList : StyleValueBase
    {
        /// <summary>
        /// Always false, since it is readonly and never assigned in the shown code.
        /// </summary>
        private readonly bool clipped = false;

        private readonly List<OverflowStyle> overflowStyles;

        /// <summary>
        /// Factory method.
        /// </summary>
        internal static OverflowStyleList Create(ValueCodeBase value)
        {
            return new OverflowStyleList(value);
        }

        /// <summary>
        /// Gets a list of Overflow-x and Overflow-y.
        /// </summary>
        /// <returns>The read-only list of Overflow.</returns>
        public IList<OverflowStyle> GetOverflowStyles()
        {
            // The wrapper is read-only, but it tracks later changes to the underlying list.
            return this.overflowStyles.AsReadOnly();
        }
        
        public bool GetClipped()
        {
            return this.clipped;
        }
    }
