namespace ZenviNor.FileFormats.Cad.CadConsts
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Values match the group-code flag: 0 model space, 1 paper space.
    /// </summary>
    [ComVisible(false)]
    public enum CadEntitySpaceMode
    {
        /// <summary>
        ///  0 = Entity in model space
        /// </summary>
        ModelSpace = 0,
        /// <summary>
        /// 1 = Entity in paper space
        /// </summary>
        PaperSpace = 1
    }
}
