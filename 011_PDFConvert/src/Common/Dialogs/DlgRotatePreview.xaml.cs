using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using PDFConvert.Common.Converters;
using PDFConvert.Common.Enums;
using PDFConvert.Common.Models;
using SolnoLiaTech.Helper;

namespace PDFConvert.Common.Dialogs
{
    /// <summary>
    /// Turns a file's pages by quarter turns, shown on its first page (for a PDF); OK keeps the angle
    /// in the item for its next conversion.
    /// </summary>
    public partial class DlgRotatePreview : Window
    {
        private readonly ItemInfomation m_Item;
        private int m_Angle;

        public DlgRotatePreview(ItemInfomation itemInfo)
        {
            InitializeComponent();
            m_Item = itemInfo;
            m_Angle = itemInfo.RotateAngle;
            PreviewRotate.Angle = m_Angle;
            txtFileName.Text = itemInfo.DisplayFileName;
            this.SetWindowCenterOwner(null);
            if (string.Equals(Path.GetExtension(itemInfo.SourceFilePath), ".pdf", StringComparison.OrdinalIgnoreCase))
                ShowFirstPage();
        }

        private void ShowFirstPage()
        {
            ItemInfomation first = m_Item.Copy();
            first.Pagelist = new[] { 1 }.ToList();
            string folder = Path.Combine(ConfigHelper.ConfigPathFolder, "PreviewImage", Path.GetRandomFileName());
            new PdfStamp().GetAllImageAsync(first, folder, PicFormat.JPEG, 60).ContinueWith(task =>
            {
                if (task.Status == TaskStatus.RanToCompletion)
                    Dispatcher.Invoke(() => PreviewImage.Source = task.Result.SourceFrom());
            });
        }

        private void RotateLeft_Click(object sender, RoutedEventArgs e)
        {
            m_Angle = (m_Angle + 270) % 360;
            PreviewRotate.Angle = m_Angle;
        }

        private void RotateRight_Click(object sender, RoutedEventArgs e)
        {
            m_Angle = (m_Angle + 90) % 360;
            PreviewRotate.Angle = m_Angle;
        }

        private void OK_Click(object sender, RoutedEventArgs e)
        {
            m_Item.RotateAngle = m_Angle;
            DialogResult = true;
        }
    }
}
