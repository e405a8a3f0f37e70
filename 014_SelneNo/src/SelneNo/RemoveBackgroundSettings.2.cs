using System;

namespace SelneNo
{
    /// <summary>
    /// Represents settings for color-based background removal
    /// </summary>
    public class RemoveBackgroundSettings
    {
        /// <summary>
        /// Null means no level was set; the setter does not enforce the 0 to 100 range stated in
        /// its summary, so out-of-range values are stored as given.
        /// </summary>
        private System.Nullable<int> detectionLevel;
        /// <summary>
        /// Null means no bounds were given.
        /// </summary>
        private System.Nullable<RectangleF> bounds;
        /// <summary>
        /// Null means no first color was chosen.
        /// </summary>
        private System.Nullable<Color> color1;
        private System.Nullable<Color> color2;

        /// <summary>
        /// Initializes a new instance of the <see cref="RemoveBackgroundSettings"/> class.
        /// </summary>
        public RemoveBackgroundSettings()
        {
        }

        /// <summary>
        /// Gets or sets the detection level of the background with values from 0 to 100 inclusive.
        /// </summary>
        public System.Nullable<int> DetectionLevel
        {
            get { return this.detectionLevel; }
            set { this.detectionLevel = value; }
        }

        /// <summary>
        /// Gets or sets the bounds of the original image where the background will be recognized.
        /// </summary>
        public System.Nullable<RectangleF> Bounds
        {
            get { return this.bounds; }
            set { this.bounds = value; }
        }

        /// <summary>
        /// Gets or sets the first color to be recognized as background.
        /// </summary>
        public System.Nullable<Color> Color1
        {
            get { return this.color1; }
            set { this.color1 = value; }
        }

        /// <summary>
        /// Gets or sets the second color to be recognized as background.
        /// </summary>
        public System.Nullable<Color> Color2
        {
            get { return this.color2; }
            set { this.color2 = value; }
        }

        /// <summary>
        /// Clones the current instance
        /// </summary>
        /// <returns>The result of cloning</returns>
        internal RemoveBackgroundSettings CopySettings()
        {
            // Each field is a nullable struct, so the copy shares no state with this instance;
            // unset values stay null.
            return new RemoveBackgroundSettings() { DetectionLevel = this.DetectionLevel, Bounds = this.Bounds, Color1 = this.Color1, Color2 = this.Color2 };
        }
    }
}
