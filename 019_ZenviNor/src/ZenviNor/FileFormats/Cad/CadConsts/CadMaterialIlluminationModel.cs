namespace ZenviNor.FileFormats.Cad.CadConsts
{
    /// <summary>
    /// BlinnShader is 0, so it is the default.
    /// </summary>
    [global::System.Runtime.InteropServices.ComVisible(false)]
    public enum CadMaterialIlluminationModel
    {
        /// <summary>
        /// Blinn shader
        /// </summary>
        BlinnShader = 0,
        /// <summary>
        /// Metal shader
        /// </summary>
        MetalShader = 1
    }
}
