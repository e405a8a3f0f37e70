using System;
using Aspose.PSD.Internal.Ionic.Zlib;

namespace Aspose.PSD.FileFormats.Core.VectorPaths
{
    /// <summary>
    /// Initial fill rule record which describes filling of the path
    /// </summary>
    public class InitialFillRuleRecord : VectorPathRecord
    {
        /// <summary>
        /// Stays false until a constructor assigns it.
        /// </summary>
        private bool _isFillStartsWithAllPixels = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="InitialFillRuleRecord"/> class.
        /// </summary>
        public InitialFillRuleRecord()
        {
            // A fresh 26-byte block is all zeros, so the flag read from offset 2 starts as false.
            rawData = new byte[26];
            this.IsFillStartsWithAllPixels = Convert.ToBoolean(ByteReader.ConvertBytesToInt32(rawData, 2));
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InitialFillRuleRecord"/> class.
        /// </summary>
        /// <param name="isFillStartsWithAllPixels">if set to <c>true</c> [is fill starts with all pixels].</param>
        public InitialFillRuleRecord(bool isFillStartsWithAllPixels)
        {
            // Only the flag is set here; no raw block is attached to the record.
            this.IsFillStartsWithAllPixels = isFillStartsWithAllPixels;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InitialFillRuleRecord" /> class.
        /// </summary>
        /// <param name="data">The data.</param>
        public InitialFillRuleRecord(byte[] data)
        {
            // The flag is the 32-bit value at offset 2, and any nonzero value gives true. The data
            // must be long enough for a 4-byte read there.
            this.IsFillStartsWithAllPixels = Convert.ToBoolean(ByteReader.ConvertBytesToInt32(data, 2));
            // The caller's array is kept by reference, not copied. The flag was read once above
            // and does not follow later changes to the array.
            this.rawData = data;
        }

        /// <summary>
        /// Gets or sets a value indicating whether [fill starts with all pixels].
        /// Bool indicates whether the fill starts with all pixels. 
        /// Value is true if the path even-odd polarity differs from the even-odd rule setting the calling application will use to fill the path. 
        /// Value is false if the path polarity is the same, or if the path is filled using the nonzero winding rule. 
        /// The calling application should define whether the even-odd polarity is initially inverted for paths that don’t have an Initial Fill Rule Record.
        /// Adobe Illustrator software sets this value to true when a path is clipped and written by an earlier version of Adobe Photoshop software.
        /// </summary>
        public bool IsFillStartsWithAllPixels
        {
            get { return this._isFillStartsWithAllPixels; }
            set { this._isFillStartsWithAllPixels = value; }
        }

        /// <summary>
        /// Gets the type of records.
        /// </summary>
        public override VectorPathType Type
        {
            // A fixed kind, used by WrapRecord to choose the internal wrapper.
            get { return VectorPathType.InitialFillRuleRecord; }
        }
    }
}
