namespace ZenviNor.ImageOptions
{
    using System.Runtime.InteropServices;
    using ZenviNor.FileFormats.Ifc;

    /// <summary>
    ///  IFC output options
    /// </summary>
    [ComVisible(false)]
    public class IfcOptions : ImageOptionsBase
    {
        /// <summary>
        /// Left at the enum's default value until set; TargetFormat stays IFC2X3 whatever version
        /// is chosen here.
        /// </summary>
        private IfcVersion version;

        /// <inheritdoc/>
        public override FileFormat TargetFormat => FileFormat.IFC2X3;

        /// <summary>
        ///  Get or set IFC version for image output.
        /// </summary>
        public IfcVersion Version { get => this.version; set => this.version = value; }
    }
}
