namespace ZenviNor.FileFormats.Cad.CadConsts
{
    /// <summary>
    /// Realistic is 0, so it is the default.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public enum CadMaterialMode
    {
        /// <summary>
        /// Realistic rendering mode
        /// </summary>
        Realistic = 0,
        /// <summary>
        /// Advanced rendering mode
        /// </summary>
        Advanced = 1
    }
}
