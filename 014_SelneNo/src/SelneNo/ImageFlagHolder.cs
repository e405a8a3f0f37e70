/*
 * Holds five boolean flags and a list of RasterExportOptions for a PsdAdjustmentLayer. The
 * constructor creates an empty list, sets the first flag to true and then calls ajjx. The flag
 * setters are private, so only this partial class can change the flags. GetItems and SetItems work
 * with copies, while GetItemList hands out the live list inside the assembly.
 */
namespace SelneNo
{
    using System.Linq;
    using System.Collections.Generic;

    [Label]
    internal sealed partial class ImageFlagHolder
    {
        private readonly PsdAdjustmentLayer layer;
        private bool firstFlag;
        private bool secondFlag;
        private bool thirdFlag;
        private bool fourthFlag;
        private bool fifthFlag;
        private List<RasterExportOptions> items;

        internal ImageFlagHolder(PsdAdjustmentLayer layer)
        {
            this.layer = layer;
            // The list and the first flag are both set before ajjx is called, so they are in place
            // when it runs.
            this.SetItemList(new List<RasterExportOptions>());
            this.SetFirstFlag(true);
            this.ajjx();
        }

        public bool GetFirstFlag()
        {
            return this.firstFlag;
        }

        private void SetFirstFlag(bool value)
        {
            this.firstFlag = value;
        }

        public bool GetSecondFlag()
        {
            return this.secondFlag;
        }

        private void SetSecondFlag(bool value)
        {
            this.secondFlag = value;
        }

        public bool GetThirdFlag()
        {
            return this.thirdFlag;
        }

        private void SetThirdFlag(bool value)
        {
            this.thirdFlag = value;
        }

        public bool GetFourthFlag()
        {
            return this.fourthFlag;
        }

        private void SetFourthFlag(bool value)
        {
            this.fourthFlag = value;
        }

        public bool GetFifthFlag()
        {
            return this.fifthFlag;
        }

        private void SetFifthFlag(bool value)
        {
            this.fifthFlag = value;
        }

        /// <summary>
        /// Returns a new array each time; changing it does not affect the stored list.
        /// </summary>
        public RasterExportOptions[] GetItems()
        {
            return this.GetItemList().ToArray();
        }

        /// <summary>
        /// Copies the array into a new list, so later changes to the caller's array are not seen. A
        /// null argument makes the List constructor throw.
        /// </summary>
        public void SetItems(RasterExportOptions[] values)
        {
            this.SetItemList(new List<RasterExportOptions>(values));
        }

        /// <summary>
        /// Returns the live list, so changes made through it show up in later GetItems calls.
        /// </summary>
        internal List<RasterExportOptions> GetItemList()
        {
            return this.items;
        }

        private void SetItemList(List<RasterExportOptions> value)
        {
            this.items = value;
        }
    }
}
