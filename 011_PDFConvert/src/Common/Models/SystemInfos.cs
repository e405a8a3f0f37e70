using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using PDFConvert.Common.Enums;
using SolnoLiaTech.Helper;

namespace PDFConvert.Common.Models
{
    /// <summary>
    /// The program's settings and shared state, the data context of the main window and dialogs.
    /// The settings named in ConfigNames are kept in config.ini in the settings folder.
    /// </summary>
    public class SystemInfos : INotifyPropertyChanged
    {
        public static SystemInfos Singleton { get; } = new SystemInfos();

        private static readonly string[] ConfigNames =
        {
            nameof(OutputDir), nameof(IsUsedSourcesPath), nameof(IsOutNewDocument), nameof(IsQuavaLiofEditMode),
            nameof(IsAutomaticallyPaginate), nameof(ImagesOutputFormat), nameof(ImagesQuality),
            nameof(PageExtractionOutputMethod), nameof(IsPDFSplitByPage), nameof(IsCombineImagesToPDF)
        };

        public event PropertyChangedEventHandler PropertyChanged;

        private string outputDir = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments);

        private SystemInfos()
        {
            LoadConfig();
        }

        public bool IsFinished { get; set; } = true;

        /// <summary>
        /// How many files convert at once.
        /// </summary>
        public int CpuNumber { get; set; } = Math.Max(1, Environment.ProcessorCount);

        /// <summary>
        /// True: output goes beside each source; false: into OutputDir, which choosing a folder sets.
        /// </summary>
        public bool IsUsedSourcesPath { get; set; } = true;

        public string OutputDir
        {
            get => outputDir;
            set
            {
                outputDir = value;
                IsUsedSourcesPath = false;
                OnPropertyChanged();
            }
        }

        public ConvertFormat CurrentConverter { get; set; }

        public object CurrentConverterListLock { get; } = new object();

        /// <summary>
        /// The files added under every converter, shared by their pages.
        /// </summary>
        public List<ItemInfomation> CurrentConverterFileList { get; } = new List<ItemInfomation>();

        /// <summary>
        /// Asks whether a non-member may export with the given converter; the main window sets it.
        /// </summary>
        public Func<AbstractConvert, bool> ActionForNonmemberAchieve { get; set; }

        /// <summary>
        /// True: new formats (.docx, .xlsx); false: the old ones (.doc, .xls).
        /// </summary>
        public bool IsOutNewDocument { get; set; } = true;

        public bool IsQuavaLiofEditMode { get; set; }

        public bool IsAutomaticallyPaginate { get; set; } = true;

        /// <summary>
        /// Image output: PNG, JPG, BMP, TIF or GIF.
        /// </summary>
        public string ImagesOutputFormat { get; set; } = "PNG";

        public ImagesQuality ImagesQuality { get; set; }

        public PageExtractionOutputMethod PageExtractionOutputMethod { get; set; }

        /// <summary>
        /// True: split every N pages; false: split by the custom ranges.
        /// </summary>
        public bool IsPDFSplitByPage { get; set; }

        public bool IsCombineImagesToPDF { get; set; }

        /// <summary>
        /// Trial uses left per converter name; the account service would hand them out, and none
        /// exists here.
        /// </summary>
        public Dictionary<string, int> MaxUserOtherFeaturesValue { get; } = new Dictionary<string, int>();

        /// <summary>
        /// Pages a non-member may convert of one file.
        /// </summary>
        public int MaxPage { get; set; } = 5;

        /// <summary>
        /// The output extension of the current converter.
        /// </summary>
        public string GetDocumentExt()
        {
            return ConvertFactory.CreateConvert(CurrentConverter).GetOutputExt();
        }

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private static string ConfigPath => Path.Combine(ConfigHelper.ConfigPathFolder, "config.ini");

        public void SaveConfig()
        {
            Directory.CreateDirectory(ConfigHelper.ConfigPathFolder);
            File.WriteAllLines(ConfigPath, ConfigNames.Select(name => name + "=" + GetType().GetProperty(name).GetValue(this)));
        }

        private void LoadConfig()
        {
            if (!File.Exists(ConfigPath))
                return;
            foreach (string line in File.ReadAllLines(ConfigPath))
            {
                int index = line.IndexOf('=');
                string name = index > 0 ? line.Substring(0, index) : "";
                if (!ConfigNames.Contains(name))
                    continue;
                PropertyInfo property = GetType().GetProperty(name);
                string value = line.Substring(index + 1);
                try
                {
                    property.SetValue(this, property.PropertyType.IsEnum ? Enum.Parse(property.PropertyType, value)
                        : System.Convert.ChangeType(value, property.PropertyType));
                }
                catch (Exception)
                {
                    // A value that no longer reads keeps its default.
                }
            }
        }
    }
}
