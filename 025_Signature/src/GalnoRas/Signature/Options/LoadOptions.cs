/*
 * Carries the settings for loading a source document: the password, the detected source format and
 * size bookkeeping. Each instance holds its format, a load count, a size in megabytes and a flag.
 * A static total is shared by all instances in the process. SetSizeFromStream turns the stream
 * length into megabytes and passes it to TrackTotalSize. That method records the size with
 * UsageTracker and adds it to the static total, so every call grows the total, even for the same
 * instance.
 */
using System.IO;

namespace GalnoRas.Signature.Options
{
    /// <summary>
    /// Various options which are using when loading sourcedocument.
    /// </summary>
  public class LoadOptions
    {
        #region Constructors

        /// <summary>
        /// Default constructor
        /// </summary>
        public LoadOptions()
        {
            SetLoadCount(0);
            SetSizeInMegabytes(0);
        }

        /// <summary>
        /// Runs once for the type before it is first used, and sets the shared total to zero.
        /// </summary>
        static LoadOptions()
        {
            SetTotalSizeMegabytes(0);
        }

        #endregion

        #region Properties

        /// <summary>
        /// Password to load document which is protected with. Use empty string or leave it blank to load document without password.
        /// </summary>
        public string Password { get; set; }

        private FileFormat sourceFormat;

        private int loadCount;

        private double sizeInMegabytes;

        private bool enabledFlag;

        /// <summary>
        /// Shared by every LoadOptions instance, and it only grows through TrackTotalSize.
        /// </summary>
        private static double totalSizeMegabytes;

        internal FileFormat GetSourceFormat()
        {
            return sourceFormat;
        }
     
        internal void SetSourceFormat(FileFormat format)
        {
            sourceFormat = format;
        }

        internal int GetLoadCount()
        {
            return loadCount;
        }
     
        internal void SetLoadCount(int count)
        {
            loadCount = count;
        }

        internal double GetSizeInMegabytes()
        {
            return sizeInMegabytes;
        }
     
        internal void SetSizeInMegabytes(double size)
        {
            sizeInMegabytes = size;
        }

        internal bool GetEnabledFlag()
        {
            return enabledFlag;
        }
     
        internal void SetEnabledFlag(bool enabled)
        {
            this.enabledFlag = enabled;
        }

        internal static double GetTotalSizeMegabytes()
        {
            return totalSizeMegabytes;
        }
     
        internal static void SetTotalSizeMegabytes(double size)
        {
            totalSizeMegabytes = size;
        }
     
        internal static void TrackTotalSize(double size)
        {
            // The size is recorded with the tracker before it is added to the shared total.
            UsageTracker.GetInstance().Record(size);
            SetTotalSizeMegabytes(GetTotalSizeMegabytes() + size);
        }

        internal void SetSizeFromStream(Stream stream)
        {
            // Divides by 1048576, which is 1024 × 1024. A 5,242,880-byte stream gives 5.0.
            SetSizeInMegabytes(stream.Length / 1048576.0);
            TrackTotalSize(GetSizeInMegabytes());
        }

        /// <summary>
        /// Clears only this instance's size. The amount already added to the static total stays.
        /// </summary>
        internal virtual void ResetSize()
        {
            SetSizeInMegabytes(0);
        }

        #endregion
    }
}
