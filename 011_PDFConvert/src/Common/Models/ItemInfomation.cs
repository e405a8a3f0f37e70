using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using PDFConvert.Common.Enums;

namespace PDFConvert.Common.Models
{
    /// <summary>
    /// One file in a converter's list: its source, page choice, password, progress and result.
    /// </summary>
    public class ItemInfomation : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        private StatusType status;
        private string sourceFilePath;
        private int persentValue;
        private string persentPercentStr = "0%";
        private int maxConvertPages;
        private bool itemIsChecked = true;
        private string pageRangeSave = "全部";
        private string pageRangeSaveShow = "全部";
        private int totalPages;
        private string totalPagesStr = "读取中";
        private string fileSize;
        private int fileIndex;
        private double fileNameWidth;

        public StatusType Status { get => status; set => Set(ref status, value); }

        public string SourceFilePath
        {
            get => sourceFilePath;
            set { Set(ref sourceFilePath, value); OnPropertyChanged(nameof(DisplayFileName)); }
        }

        public string DisplayFileName => Path.GetFileName(SourceFilePath);

        /// <summary>
        /// The output folder while the item waits; the output file (or folder) once it is converted.
        /// </summary>
        public string FileConvertPath { get; set; }

        public AbstractConvert Converter { get; set; }

        /// <summary>
        /// Pages done so far; the percentage text follows it.
        /// </summary>
        public int PersentValue
        {
            get => persentValue;
            set
            {
                Set(ref persentValue, value);
                PersentPercentStr = (MaxConvertPages > 0 ? Math.Min(100, value * 100 / MaxConvertPages) : 0) + "%";
            }
        }

        public string PersentPercentStr { get => persentPercentStr; set => Set(ref persentPercentStr, value); }

        public int MaxConvertPages { get => maxConvertPages; set => Set(ref maxConvertPages, value); }

        public Exception Error { get; set; }

        public bool ItemIsChecked { get => itemIsChecked; set => Set(ref itemIsChecked, value); }

        /// <summary>
        /// The page choice: "全部", ranges such as "1-3,5", or N pages a part when splitting.
        /// </summary>
        public string PageRangeSave { get => pageRangeSave; set => Set(ref pageRangeSave, value); }

        public string PageRangeSaveShow { get => pageRangeSaveShow; set => Set(ref pageRangeSaveShow, value); }

        public int TotalPages { get => totalPages; set => Set(ref totalPages, value); }

        public string TotalPagesStr { get => totalPagesStr; set => Set(ref totalPagesStr, value); }

        public string FileSize { get => fileSize; set => Set(ref fileSize, value); }

        public int FileIndex { get => fileIndex; set => Set(ref fileIndex, value); }

        public double FileNameWidth { get => fileNameWidth; set => Set(ref fileNameWidth, value); }

        /// <summary>
        /// The password that opens the source.
        /// </summary>
        public string Password { get; set; }

        /// <summary>
        /// The password to put on the output.
        /// </summary>
        public string OwnPassword { get; set; }

        /// <summary>
        /// The 1-based pages to convert, worked out from PageRangeSave by InitPageList.
        /// </summary>
        public List<int> Pagelist { get; set; } = new List<int>();

        public ConvertPattern Pattern { get; set; }

        /// <summary>
        /// Clockwise turn in degrees (0, 90, 180, 270) given to the pages, chosen in the rotate dialog.
        /// </summary>
        public int RotateAngle { get; set; }

        public ItemInfomation Copy()
        {
            ItemInfomation copy = (ItemInfomation)MemberwiseClone();
            copy.PropertyChanged = null;
            copy.Pagelist = new List<int>(Pagelist);
            return copy;
        }

        public void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        private void Set<T>(ref T field, T value, [CallerMemberName] string propertyName = null)
        {
            field = value;
            OnPropertyChanged(propertyName);
        }
    }
}
