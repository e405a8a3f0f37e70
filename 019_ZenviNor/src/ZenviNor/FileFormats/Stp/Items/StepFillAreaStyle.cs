using System.Collections.Generic;
using System.Linq;
using ZenviNor.FileFormats.Stp;
using ZenviNor.FileFormats.Stp.Items;

namespace ZenviNor.FileFormats.Stp.Items
{
    /// <summary>
    /// Represents FillAreaStyle
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class StepFillAreaStyle : StepFoundedItem
    {
        /// <summary>
        /// Starts empty so an instance built without fill styles reports and writes no links.
        /// </summary>
        private List<StepRepresentationItem> fillStyles = new List<StepRepresentationItem>();

        /// <summary>
        /// Initializes a new instance of the <see cref="StepFillAreaStyle"/> class.
        /// </summary>
        public StepFillAreaStyle() : base(string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="StepFillAreaStyle"/> class.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="fillStyles">The fill style.</param>
        public StepFillAreaStyle(string name, List<StepRepresentationItem> fillStyles) : base(name)
        {
            // The caller's list is stored as given, so later changes to it show up in this style.
            FillStyles = fillStyles;
        }

        /// <summary>
        /// Gets the type of this item.
        /// </summary>
        /// <value>The type of the item.</value>
        public override StepItemType ItemType
        {
            get
            {
                return StepItemType.FillAreaStyle;
            }
        }

        /// <summary>
        /// Gets or sets the fill styles.
        /// </summary>
        /// <value>The fill styles.</value>
        public List<StepRepresentationItem> FillStyles
        {
            get
            {
                return this.fillStyles;
            }

            set
            {
                this.fillStyles = value;
            }
        }

        /// <summary>
        /// Returns a list of the used items.
        /// </summary>
        /// <returns></returns>
        internal override IEnumerable<StepRepresentationItem> GetNeedItems()
        {
            // Every fill style is reported so the writer can emit it; an empty list reports
            // nothing.
            foreach (StepRepresentationItem item in this.FillStyles)
            {
                yield return item;
            }
        }

        /// <summary>
        /// Enumerates the values written for this item.
        /// </summary>
        /// <param name="writer">The writer.</param>
        /// <returns></returns>
        internal override IEnumerable<EqualityHelper> EnumerateNameValues(StepWriter writer)
        {
            foreach (EqualityHelper value in base.EnumerateNameValues(writer))
            {
                yield return value;
            }

            // Fill style links follow the base values, one per list item in list order.
            foreach (EqualityHelper link in this.FillStyles.Select(item => writer.ResolveReference(item)))
            {
                yield return link;
            }
        }
    }
}
