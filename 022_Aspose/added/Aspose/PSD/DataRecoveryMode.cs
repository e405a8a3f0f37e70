namespace Aspose.PSD
{
    /// <summary>
    /// How damaged image data is recovered while loading.
    /// </summary>
    public enum DataRecoveryMode
    {
        /// <summary>
        /// No recovery: damaged data stops the load. The callers also name it None and NoRecovery.
        /// </summary>
        Disabled,
        None = Disabled,
        NoRecovery = Disabled,

        /// <summary>
        /// Fills the rest of the damaged strip and goes on with the next one.
        /// </summary>
        ConsistentRecover,

        /// <summary>
        /// Fills only the damaged position and goes on at once.
        /// </summary>
        MaximalRecover
    }
}
