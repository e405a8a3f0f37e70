using System.IO;

namespace GalnoRas.Signature.Options
{
	/// <summary>
	/// Represents options for setting save output and overwrite existing file
	/// </summary>
	public class SaveOptions
	{
        /// <summary>
        /// The accumulated size of processed documents in megabytes.
        /// </summary>
        private static double globalSizeMb;

        /// <summary>
        /// The size of the output document in megabytes.
        /// </summary>
        private double sizeMb;

        /// <summary>
        /// Initializes a new instance of the <see cref="SaveOptions" /> class.
        /// </summary>
        public SaveOptions()
        {
            // Defaults are stream output, no overwriting, and keeping the source document's
            // password.
            OutputType = OutputType.Stream;
            OverwriteExistingFiles = false;
            UseOriginalPassword = true;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SaveOptions" /> class.
        /// </summary>
        /// <param name="outputType">Output type for save document <see cref="OutputType" />.</param>
        public SaveOptions(OutputType outputType)
            : this()
        {
            // The parameterless constructor runs first, so defaults not named here still apply.
            OutputType = outputType;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SaveOptions" /> class.
        /// </summary>
        /// <param name="outputType">Output type for save document <see cref="OutputType" />.</param>
        /// <param name="overwriteExistingFile">if set to <c>true</c> [overwrite existing file].</param>
        public SaveOptions(OutputType outputType, bool overwriteExistingFile)
            : this()
        {
            OutputType = outputType;
            OverwriteExistingFiles = overwriteExistingFile;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SaveOptions" /> class.
        /// </summary>
        /// <param name="outputType">Output type for save document <see cref="OutputType" />.</param>
        /// <param name="outputFileName">Output file name to save document . <see cref="OutputFileName" />.</param>
        public SaveOptions(OutputType outputType, string outputFileName)
            : this()
        {
            this.OutputType = outputType;
            this.OutputFileName = outputFileName;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="SaveOptions" /> class.
        /// </summary>
        /// <param name="outputType">Output type for save document <see cref="OutputType" />.</param>
        /// <param name="outputFileName">Output file name to save document.</param>
        /// <param name="overwriteExistingFile">if set to <c>true</c> [overwrite existing file].</param>
        public SaveOptions(OutputType outputType, string outputFileName, bool overwriteExistingFile)
            : this()
        {
            OutputType = outputType;
            OverwriteExistingFiles = overwriteExistingFile;
            OutputFileName = outputFileName;
        }

        /// <summary>
        /// Static constructor
        /// </summary>
        static SaveOptions()
        {
            // The total is static and shared by every SaveOptions instance. It starts at zero.
            SetGlobalSizeMb(0);
        }
        
        /// <summary>
        /// Gets or sets a value indicating whether [overwrite existing files].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [overwrite existing files]; otherwise, <c>false</c>.
        /// </value>
        public bool OverwriteExistingFiles { get; set; }
        /// <summary>
        /// Gets or sets the output type.
        /// </summary>
        /// <value>
        /// The output type.
        /// </value>
        public OutputType OutputType { get; set; }
        
        /// <summary>
        /// Gets or sets the name of the output file.
        /// </summary>
        /// <value>
        /// The name of the output file.
        /// </value>
        public string OutputFileName { get; set; }
        /// <summary>
        /// Gets or sets the password.
        /// </summary>
        /// <value>
        /// The password.
        /// </value>
        public virtual string Password { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether [use original password].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [use original password]; otherwise, <c>false</c>.
        /// </value>
        public virtual bool UseOriginalPassword { get; set; }

        /// <summary>
        /// Gets the size of the output document.
        /// </summary>
        /// <returns></returns>
        internal double GetSizeMb()
        {
            return sizeMb;
        }

        /// <summary>
        /// Sets the size of the output document.
        /// </summary>
        /// <param name="value">The value.</param>
        internal void SetSizeMb(double value)
        {
            sizeMb = value;
        }

        /// <summary>
        /// Gets the accumulated size of processed documents.
        /// </summary>
        /// <returns></returns>
        internal static double GetGlobalSizeMb()
        {
            return globalSizeMb;
        }

        /// <summary>
        /// Sets the accumulated size of processed documents.
        /// </summary>
        /// <param name="value">The value.</param>
        internal static void SetGlobalSizeMb(double value)
        {
            globalSizeMb = value;
        }

        /// <summary>
        /// Adds a value to the accumulated size of processed documents.
        /// </summary>
        /// <param name="value">The value.</param>
        internal static void AddGlobalSizeMb(double value)
        {
            // This accumulates across all instances. Only SetGlobalSizeMb sets it back.
            SetGlobalSizeMb(GetGlobalSizeMb() + value);
        }

        /// <summary>
        /// Gets the length of the stream in megabytes.
        /// </summary>
        /// <param name="stream">The stream.</param>
        /// <returns></returns>
        internal double MeasureStreamSizeMb(Stream stream)
        {
            // Uses 1048576 bytes per megabyte, e.g. a 524288-byte stream gives 0.5. The stream
            // must support Length.
            return stream.Length / 1048576.0;
        }

        /// <summary>
        /// Computes the document size.
        /// </summary>
        /// <param name="stream">The stream.</param>
        internal void TrackStreamSize(Stream stream)
        {
            // A null stream leaves the size, the usage record and the global total unchanged.
            if (stream != null)
            {
                SetSizeMb(MeasureStreamSizeMb(stream));
                // ReportSize stores the size again, records it, and adds it to the global total.
                ReportSize(GetSizeMb());
            }
        }

        /// <summary>
        /// Records the output document size.
        /// </summary>
        /// <param name="outputValue">The output value.</param>
        internal void ReportSize(double outputValue)
        {
            // Each call records and adds the size, so reporting the same document twice counts it
            // twice.
            SetSizeMb(outputValue);
            UsageTracker.GetInstance().Record(GetSizeMb());
            AddGlobalSizeMb(GetSizeMb());
        }

        /// <summary>
        /// Describes the source format of the specified load options.
        /// </summary>
        /// <param name="options">The load options.</param>
        /// <returns>The source format as text.</returns>
        internal virtual string DescribeLoadOptions(LoadOptions options)
        {
            // options must not be null. The result is the ToString of its source format.
            return options.GetSourceFormat().ToString();
        }

        /// <summary>
        /// Clears this instance of all values.
        /// </summary>
        internal virtual void ResetSize()
        {
            // Only this instance's size is cleared. The global total keeps everything already
            // added.
            SetSizeMb(0);
        }
	}
}
