namespace GalnoRas.Parser.Templates
{
    /// <summary>
    /// The base class that represents position
    /// in the page in template element.
    /// </summary>
    public abstract class TemplatePosition
    {
        /// <summary>
        /// Returns positions scaled by the given factor.
        /// </summary>
        /// <param name="factor">The value to scale positions.</param>
        internal abstract TemplatePosition ScaleBy(double factor);
    }
}
