namespace ZenviNor.FileFormats.Dgn.V8.Model.Structs
{
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum RalnonoType
    {
        /// <summary>
        /// RalnonoTypeNone is 0, so a default or unset value reads as RalnonoTypeNone rather than any other
        /// member.
        /// </summary>
        RalnonoTypeNone = 0,
        Rectangular = 1,
        Cylindrical = 2,
        Spherical = 3
    }
}
