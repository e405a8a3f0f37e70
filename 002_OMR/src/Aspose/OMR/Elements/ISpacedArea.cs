namespace Aspose.OMR.Elements
{
    /// <summary>
    /// Represents options for defining area around an element. 
    /// </summary>
    /// <remarks>
    /// Use this interface to set or query these area options for elements 
    /// implementing this interface like <see cref="ElementMCQ"/> and omr element.
    /// </remarks>
    public interface ISpacedArea
    {
        /// <summary>
        /// Gets and sets the space before a bubble.
        /// </summary>
        float SpaceBefore { get; set; }

        /// <summary>
        /// Gets and sets the space After a bubble.
        /// </summary>
        float SpaceAfter { get; set; }
    }
}
