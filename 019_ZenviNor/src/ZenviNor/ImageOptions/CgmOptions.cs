namespace ZenviNor.ImageOptions
{
    /// <summary>
    /// Class CgmOptions.
    /// </summary> 
    public class CgmOptions : ImageOptionsBase
    {
        /// <summary>
        /// Gets the target file format.
        /// </summary>
        /// <value>The file format of the target.</value>
        public override FileFormat TargetFormat => FileFormat.CGM;
    }
}
