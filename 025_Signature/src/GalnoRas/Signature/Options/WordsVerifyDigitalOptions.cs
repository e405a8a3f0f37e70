using System;
using System.IO;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// The digital verify options for words documents
    /// </summary>
    public class WordsVerifyDigitalOptions : VerifyDigitalOptions
    {
        /// <summary>
        /// These three filters stay null unless set; none of the constructors here assigns them.
        /// </summary>
        private string _comments;
        /// <summary>
        /// The setters store dates as given; neither one compares the two bounds or checks their
        /// order.
        /// </summary>
        private DateTime? _signDateTimeFrom;
        private DateTime? _signDateTimeTo;

        /// <summary>
        /// Initializes a new instance of the <see cref="WordsVerifyDigitalOptions"/> class.
        /// </summary>
        public WordsVerifyDigitalOptions()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WordsVerifyDigitalOptions"/> class.
        /// </summary>
        public WordsVerifyDigitalOptions(string certificateGuid) : base(certificateGuid)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="WordsVerifyDigitalOptions"/> class.
        /// </summary>
        public WordsVerifyDigitalOptions(Stream certificateStream) : base(certificateStream)
        {
        }

        /// <summary>
        /// Gets or sets the signature comment to search for.
        /// </summary>
        /// <value>
        /// The signature comment to search for.
        /// </value>
        public string Comments
        {
            get { return _comments; }
            set { _comments = value; }
        }

        /// <summary>
        /// Gets or sets the sign date lower limit.
        /// </summary>
        /// <value>
        /// The sign date lower limit.
        /// </value>
        public DateTime? SignDateTimeFrom
        {
            get { return _signDateTimeFrom; }
            set { _signDateTimeFrom = value; }
        }

        /// <summary>
        /// Gets or sets the sign date upper limit.
        /// </summary>
        /// <value>
        /// The sign date upper limit.
        /// </value>
        public DateTime? SignDateTimeTo
        {
            get { return _signDateTimeTo; }
            set { _signDateTimeTo = value; }
        }
    }
}
