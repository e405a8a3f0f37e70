/*
 * Stores the page numbers a word processing watermark targets, copying arrays on both get and set
 * so the stored array never shares storage with a caller's array. The setter checks each number
 * against a minimum of 1, and null means no page list.
 */
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace GalnoRas.Watermark.Options.WordProcessing
{
    /// <summary>
    /// Represents options for applying watermarks to word processing pages document.
    /// </summary>
    [ComVisible(false)]
    public sealed class WordProcessingWatermarkPagesOptions : WordProcessingWatermarkBaseOptions
    {
        private int[] pageNumbers;
        /// <summary>
        /// Gets or sets the page numbers to which the watermark should be added.
        /// </summary>
        public int[] PageNumbers
        {
            get
            {
                if (this.pageNumbers == null)
                    return null;
                // Returns a copy, so editing the returned array does not change the stored
                // numbers.
                var result = new int[this.pageNumbers.Length];
                for (int i = 0; i < this.pageNumbers.Length; i++)
                    result[i] = this.pageNumbers[i];
                return result;
            }
            set
            {
                if (value == null)
                    this.pageNumbers = null;
                else
                {
                    // The copy is assigned to the field only after every element passes, so an
                    // exception from the check leaves the previous array in place.
                    var numbers = new int[value.Length];
                    for (int i = 0; i < value.Length; i++)
                        numbers[i] = value[i];
                    // For example, {3, 0} fails on 0, which is below the minimum of 1.
                    for (int i = 0; i < numbers.Length; i++)
                        ArgumentGuard2.RequireGreaterThanOrEqual("PageNumbers", numbers[i], 1d);
                    this.pageNumbers = numbers;
                }
            }
        }

        #region Constructors and Methods

        public WordProcessingWatermarkPagesOptions()
        {
            // Goes through the setter's null branch.
            this.PageNumbers = null;
        }

        #endregion
    }

}
