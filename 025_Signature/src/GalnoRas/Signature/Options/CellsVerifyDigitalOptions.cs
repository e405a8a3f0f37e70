/*
 * Digital-signature verification options for spreadsheets that add a comments value and a From/To
 * pair of signing times. Each constructor lets the base constructor run first, with no
 * certificate, a certificate GUID or a certificate stream, and then sets all three added values to
 * null. A new instance therefore never starts with any of them set.
 */
using System;
using System.IO;

namespace GalnoRas.Signature.Options
{
    public class CellsVerifyDigitalOptions : VerifyDigitalOptions
    {
        private string comments;
        /// <summary>
        /// Both bounds are nullable so that either one can stay unset; null is what every
        /// constructor assigns.
        /// </summary>
        private DateTime? signDateTimeFrom;
        private DateTime? signDateTimeTo;

        public CellsVerifyDigitalOptions()
        {
            Comments = null;
            SignDateTimeFrom = null;
            SignDateTimeTo = null;
        }

        /// <summary>
        /// The GUID goes only to the base constructor; this body resets just the three local
        /// values.
        /// </summary>
        public CellsVerifyDigitalOptions(string certificateGuid) : base(certificateGuid)
        {
            Comments = null;
            SignDateTimeFrom = null;
            SignDateTimeTo = null;
        }

        public CellsVerifyDigitalOptions(Stream certificateStream) : base(certificateStream)
        {
            Comments = null;
            SignDateTimeFrom = null;
            SignDateTimeTo = null;
        }

        /// <summary>
        /// Stored as given, with no trimming or check.
        /// </summary>
        public string Comments
        {
            get { return comments; }
            set
            {
                comments = value;
            }
        }

        public DateTime? SignDateTimeFrom
        {
            get { return signDateTimeFrom; }
            set
            {
                signDateTimeFrom = value;
            }
        }

        public DateTime? SignDateTimeTo
        {
            get { return signDateTimeTo; }
            set
            {
                signDateTimeTo = value;
            }
        }

    }
}
