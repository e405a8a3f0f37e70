namespace ZenviNor.FileFormats.Cgm.Elements
{
    /// <summary>
    /// Application structure descriptor elements.
    /// </summary>
    public enum ApplicationStructureDescriptorElement
    {
        /// <summary>
        /// The value 0 is named UNUSED_0; the only named element uses 1.
        /// </summary>
        UNUSED_0 = 0,
        APPLICATION_STRUCTURE_ATTRIBUTE = 1,
    }
}
