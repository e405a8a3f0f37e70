namespace SelneNo
{
    /// <summary>
    /// Options for loading an image.
    /// </summary>
    public class LoadOptions
    {
        private DataRecoveryMode dataRecoveryMode;

        public DataRecoveryMode DataRecoveryMode
        {
            get { return this.dataRecoveryMode; }
            set { this.dataRecoveryMode = value; }
        }
    }
}
