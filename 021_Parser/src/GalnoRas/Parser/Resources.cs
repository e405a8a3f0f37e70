using System.IO;
using System.Reflection;

namespace GalnoRas.Parser
{
    /// <summary>
    /// Tracks the storage path to use for the OCR data files.
    /// </summary>
    public static partial class Resources
    {
        /// <summary>
        /// Gets or sets the storage path for storing the OCR data files.
        /// </summary>
        public static string StoragePath
        {
            get => Aspose.OCR.Resources.GetLocalPath();
            set => Aspose.OCR.Resources.SetLocalPath(value);
        }

        /// <summary>
        /// Copies each bundled language file into the storage folder so the OCR engine can find it
        /// on disk. The storage path must be set before this runs, since each target path is built
        /// from it.
        /// </summary>
        internal static void ExtractEmbeddedFiles()
        {
            ExtractFile("ar_AR.traineddata");

            ExtractFile("eng.traineddata");

            ExtractFile("rus.traineddata");
        }

        private static void ExtractFile(string fileName)
        {
            string resourceName = "GalnoRas.Parser.Resources.tessdata." + fileName;
            string filePath = Path.Combine(StoragePath, fileName);
            // An existing file is never overwritten, so a file already in the storage folder is
            // kept as it is.
            if (!File.Exists(filePath))
            {
                using (Stream resourceStream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName))
                {
                    using (FileStream fileStream = File.Create(filePath))
                    {
                        // Rewinds the resource stream so the whole embedded file is copied.
                        resourceStream.Seek(0, SeekOrigin.Begin);
                        resourceStream.CopyTo(fileStream);
                        fileStream.Close();
                    }
                }
            }
        }
    }
}
