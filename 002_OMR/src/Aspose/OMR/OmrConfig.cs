using System;
namespace Aspose.OMR {

    /// <summary>
    /// Represents OMR configuration.
    /// </summary>
    public class OmrConfig {
        private double m_fillThreshold;
        private bool m_trimWhitePixels;

        /// <summary>
        /// Initializes a new instance of the <see cref="OmrConfig"/> class.
        /// </summary>
        public OmrConfig() {
            m_trimWhitePixels = true;
            // The default is 0.45, written as a float literal and widened to double.
            m_fillThreshold = 0.45f;
        }

        /// <summary>
        /// Gets or sets a value indicating whether whitespace pixels should be trimmed
        /// from the margins while OCRing the text.
        /// </summary>
        /// <value><c>true</c> if Whitespace pixels should be trimmed; otherwise, <c>false</c>.</value>
        public bool TrimWhitePixels {
            get { return m_trimWhitePixels; }
            set { m_trimWhitePixels = value; }
        }

        /// <summary>
        /// Gets or sets the fill threshold for marks.
        /// </summary>
        /// <value>
        /// The fill threshold.
        /// </value>
        public double FillThreshold {
            get { return m_fillThreshold; }
            set {
                // Values outside the range 0 to 1 are rejected here.
                if (value < 0 || value > 1) 
                    throw new ArgumentOutOfRangeException("Fill threshold should be between 0 and 1");

                m_fillThreshold = value; 
            }
        }
    }
}
