namespace SelneNo.FileFormats.Svg
{
    /// <summary>
    /// Represents internal Svg representation elements
    /// </summary>
    public class NorneTovgNode : ConfigNode
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="NorneTovgNode" /> class.
        /// </summary>
        public NorneTovgNode()
            : base()
        {
        }

        /// <summary>
        /// Gets a svg name.
        /// </summary>
        public string SvgName
        {
            // Passes through to the base node's name, so the value depends entirely on what
            // ConfigNode holds.
            get { return this.GetName(); }
        }

        /// <summary>
        /// Get a some property value of element (default property used in Aspose algorithm)
        /// </summary>
        /// <param name="name">property name</param>
        /// <returns>property value</returns>
        public string GetPropertyValue(string name)
        {
            // A thin wrapper that exposes the base property lookup; the result of a missing name
            // is whatever GetProperty returns.
            return base.GetProperty(name);
        }
    }
}
