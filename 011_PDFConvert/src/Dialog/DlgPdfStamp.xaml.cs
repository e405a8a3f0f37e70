using System;
using System.Windows;
using PDFConvert.Common.Models;
using SolnoLiaTech.Helper;

namespace PDFConvert.Dialog
{
    /// <summary>
    /// The watermark settings with a preview of the first file; OK stamps every file
    /// (DlgPdfStampViewModel).
    /// </summary>
    public partial class DlgPdfStamp : Window
    {
        private readonly DlgPdfStampViewModel m_ViewModel;

        public DlgPdfStamp(ItemInfomation[] itemInfos)
        {
            InitializeComponent();
            m_ViewModel = new DlgPdfStampViewModel(itemInfos);
            DataContext = m_ViewModel;
            Closed += DlgPdfStamp_Closed;
            this.SetWindowCenterOwner(null);
        }

        private void StampType_Checked(object sender, RoutedEventArgs e)
        {
            if (m_ViewModel != null)
                m_ViewModel.StampType = (string)((FrameworkElement)sender).Tag;
        }

        /// <summary>
        /// Closing without OK ends the preview loop too.
        /// </summary>
        private void DlgPdfStamp_Closed(object sender, EventArgs e)
        {
            m_ViewModel.IsRunTask = false;
        }
    }
}
