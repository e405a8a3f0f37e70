namespace SelneNo.FileFormats.Svg
{
    /// <summary>
    /// Represents a svg element.
    /// <para>Provides a set of properties, events and methods that most of the SVG elements can or must have.</para>
    /// </summary>
    public class NorneTovgNode : SvgElement2
    {
        /// <summary>
        /// Computed through GetSvgName on every read, so nothing is cached here.
        /// </summary>
        public string SvgName { get { return GetSvgName(); } }
        /// <summary>
        /// Gets the CSS property value with the specified name.
        /// </summary>
        /// <param name="name">Name of the CSS property.</param>
        /// <returns>The property value.</returns>
        public string GetPropertyValue(string name)
        {
            // Passes the name straight to the base lookup, with no checks of its own.
            return GetProperty(name);
        }
    }
}
