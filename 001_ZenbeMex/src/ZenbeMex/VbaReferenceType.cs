namespace ZenbeMex {
    /// <summary>
    /// Specifies the type of Project reference.
    /// </summary>
    public enum VbaReferenceType {
        /// <summary>
        /// Registered.
        /// </summary>
        Registered = 13,
        /// <summary>
        /// Project.
        /// </summary>
        Project = 14,
        /// <summary>
        /// Original.
        /// </summary>
        Original = 51,
        /// <summary>
        /// Control.
        /// </summary>
        Control = 47,
    }
}
