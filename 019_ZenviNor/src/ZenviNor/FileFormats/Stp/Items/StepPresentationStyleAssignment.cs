using System.Collections.Generic;


namespace ZenviNor.FileFormats.Stp.Items
{
    /// <summary>
    /// Presentation style assignment
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class StepPresentationStyleAssignment : StepFoundedItem
    {
        /// <summary>
        /// Starts as an empty list so Styles can be enumerated before any style is added.
        /// </summary>
        List<StepFoundedItem> styles = new List<StepFoundedItem>();

        /// <summary>
        /// Initializes a new instance of the StepPresentationStyleAssignment class.
        /// </summary>
        public StepPresentationStyleAssignment() { }

        /// <summary>
        /// Initializes a new instance of the StepPresentationStyleAssignment class with styles.
        /// </summary>
        /// <param name="styles"></param>
        public StepPresentationStyleAssignment(List<StepFoundedItem> styles)
        {
            // The caller's list is stored as is, not copied, so later changes to it show up in
            // Styles. A null list is accepted here but makes GetRepresentationItems throw when
            // enumerated.
            this.Styles = styles;
        }

        /// <summary>
        /// Gets step item type.
        /// </summary>
        public override StepItemType ItemType
        {
            get { return StepItemType.PresentationStyleAssignment; }
        }

        /// <summary>
        /// Styles
        /// </summary>
        public List<StepFoundedItem> Styles { get { return styles; } set { styles = value; } }

        /// <summary>
        /// Styles are yielded lazily in list order, so the list is read when the sequence is
        /// enumerated, not when this method is called.
        /// </summary>
        internal override IEnumerable<StepRepresentationItem> GetRepresentationItems()
        {
            foreach (var item in Styles)
                yield return item;
        }
    }
}
