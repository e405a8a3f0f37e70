using System;
using System.IO;
using System.Xml.Serialization;

namespace GalnoRas.Signature.Config
{
    /// <summary>
    /// Represents Signature configuration.
    /// </summary>
    [Serializable]
    public class SignatureConfig
	{
        /// <summary>
        /// Creates new configuration
        /// </summary>
        public SignatureConfig()
        {
            // All paths start as empty strings, so none is null after this constructor.
            StoragePath = string.Empty;
            OutputPath = string.Empty;
            ImagesPath = string.Empty;
            CertificatesPath = string.Empty;
        }

        /// <summary>
        /// Creates new configuration from config XML file
        /// </summary>
        /// <param name="configFileName">The file to load configuration from.</param>
        public SignatureConfig(string configFileName)
        {
            // This constructor does not run the default one. If the file is missing, Load returns
            // false and every path stays null.
            Load(configFileName);
        }

        /// <summary>
        /// Creates new configuration
        /// </summary>
        /// <param name="storagePath">The path to documents storage.</param>
        /// <param name="outputPath">The path to signed documents folder.</param>
        /// <param name="imagesPath">The path to signature images folder.</param>
        /// <param name="certificatesPath">The path of certificates folder.</param>
        public SignatureConfig(string storagePath, string outputPath, string imagesPath, string certificatesPath)
        {
            StoragePath = storagePath;
            OutputPath = outputPath;
            ImagesPath = imagesPath;
            CertificatesPath = certificatesPath;
        }

        /// <summary>
        /// Gets and sets the root folder for source documents to be used.
        /// </summary>
        public string StoragePath { get; set; }

        /// <summary>
        /// Gets and sets the output folder of documents (signed or not).
        /// </summary>
        public string OutputPath { get; set; }

        /// <summary>
        /// Gets and sets the path to the images to be used.
        /// </summary>
        public string ImagesPath { get; set; }

        /// <summary>
        /// Gets and sets the path to the certificates to be used.
        /// </summary>
        public string CertificatesPath { get; set; }

        /// <summary>
        /// Loads configuration.
        /// </summary>
        /// <param name="configFileName">The file to load configuration from.</param>
        /// <returns>Returns <c>true</c> if configuration was loaded successfully; otherwise - <c>false</c>.</returns>
        public bool Load(string configFileName)
        {
            // A missing file returns false without changing the current paths or creating any
            // folders.
            bool result = File.Exists(configFileName);
            if (result)
            {
                XmlSerializer reader = new XmlSerializer(typeof(SignatureConfig));
                using (FileStream file = new FileStream(configFileName, FileMode.Open))
                {
                    // XmlSerializer builds the result through the parameterless constructor, so an
                    // element missing from the XML leaves that path as an empty string.
                    SignatureConfig cfg = (SignatureConfig)reader.Deserialize(file);
                    result = cfg != null;
                    if (result)
                    {
                        ImagesPath = cfg.ImagesPath;
                        OutputPath = cfg.OutputPath;
                        StoragePath = cfg.StoragePath;
                        CertificatesPath = cfg.CertificatesPath;
                    }
                }
                // Folders are created for the paths as they stand after loading.
                EnsureDirectories();
            }
            return result;
        }

        /// <summary>
        /// Saves configuration.
        /// </summary>
        /// <param name="configFileName">The file to save configuration to.</param>
        public void Save(string configFileName)
        {
            XmlSerializer writer = new XmlSerializer(typeof(SignatureConfig));
            // StreamWriter replaces an existing file at this path.
            using (TextWriter file = new StreamWriter(configFileName))
            {
                writer.Serialize(file, this);

                file.Close();
            }
            // Saving also creates the configured folders after the file is written.
            EnsureDirectories();
        }

        internal void EnsureDirectories()
        {
            PathUtility.EnsureDirectory(StoragePath);
            PathUtility.EnsureDirectory(OutputPath);
            PathUtility.EnsureDirectory(ImagesPath);
            PathUtility.EnsureDirectory(CertificatesPath);
        }
    }
}
