using GalnoRas.Conversion.Options.Convert;

namespace GalnoRas.Conversion.FileTypes
{
    using System.Runtime.InteropServices;

    /// <summary>
    /// Project management files
    /// </summary>
    /// <seealso cref="GalnoRas.Conversion.FileTypes.FileType" />
    [ComVisible(false)]
    public sealed partial class ProjectManagementFileType : FileType
    {
        /// <summary>
        /// MS Project template format
        /// </summary>
        public static readonly ProjectManagementFileType Mpt = new ProjectManagementFileType("mpt", "Microsoft Project Template");

        /// <summary>
        /// MS Project file format
        /// </summary>
        public static readonly ProjectManagementFileType Mpp = new ProjectManagementFileType("mpp", "Microsoft Project File");

        /// <summary>
        /// MS Project Exchange file format
        /// </summary>
        public static readonly ProjectManagementFileType Mpx = new ProjectManagementFileType("mpx", "Microsoft Project Exchange File");

        /// <summary>
        /// The Primavera XER format was introduced by Oracle Corporation file format
        /// </summary>
        public static readonly ProjectManagementFileType Xer = new ProjectManagementFileType("xer", "Primavera XER format");

        /// <summary>
        /// Mpt is held back only as a conversion target. The other three project formats are not
        /// listed here.
        /// </summary>
        internal static readonly FileType[] ExcludedTargetTypes = { Mpt };

        /// <summary>
        /// Every project format maps to one options type. Format is set to this instance so the
        /// chosen target travels with the options.
        /// </summary>
        internal override QuavaLioptions ToQuavaLioptions()
        {
            return new ProjectManagementQuavaLioptions { Format = this };
        }
    }
}
