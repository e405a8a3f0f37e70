using System.Collections.Generic;

namespace ZenviNor.FileFormats.Stp.Items
{
    /// <summary>
    /// Represents the Product
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class StepProduct : StepRepresentationItem
    {
        /// <summary>
        /// product identification
        /// </summary>
        /// <param name="name"></param>
        /// <param name="labelName"></param>
        /// <param name="description"></param>
        public StepProduct(string name, string labelName, string description)
            : base(name)
        {

            // Label and description are stored as given, with no null or empty check.
            this.LabelName = labelName;
            // Frames of reference always start as an empty list (capacity zero), so
            // FrameOfReference is never null after construction. The setter can still replace it,
            // with null too.
            this.FrameOfReference = new List<StepRepresentationItem>(0);
            this.Description = description;
        }

        List<StepRepresentationItem> frameOfReference;
        /// <summary>
        /// List of frame of reference
        /// </summary>
        public List<StepRepresentationItem> FrameOfReference { get { return frameOfReference; } set { frameOfReference = value; } }


        /// <summary>
        /// Gets step item type.
        /// </summary>
        public override StepItemType ItemType
        {
            get { return StepItemType.Product; }
        }

        string labelName;
        /// <summary>
        /// ID of this product within the scope of the externally defined
        /// product identification system.
        /// A label may be  assigned for re-use in a later information exchange. The label identification
        /// can either be prefixed or suffixed with additional text depending on the scope of the
        /// identification system.
        /// </summary>
        public string LabelName { get { return labelName; } set { labelName = value; } }

        string description;
        /// <summary>
        /// Description
        /// information (such as honorific,  qualification, or  academic title) about the product.
        /// The product description is optional, however use of this
        /// information  is strongly recommended and should be provided whenever possible.
        /// </summary>
        public string Description { get { return description; } set { description = value; } }

    }
}
