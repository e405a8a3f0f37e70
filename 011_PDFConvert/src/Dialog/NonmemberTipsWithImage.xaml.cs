/*
 * Non-member prompt offering to buy or to continue with a limit. Its Cancel button offers
 * converting only MaxPage pages when isPage is set, and converting with a watermark otherwise.
 * Buying and the Cancel option both return true, so DialogResult alone does not tell them apart;
 * closing the window another way returns false.
 */
using SolnoLiaTech.Enums;
using SolnoLiaTech.Helper;
using SolnoLiaTech.Utility.SoftUtility;
using PDFConvert.Common.Models;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PDFConvert.Dialog
{
    /// <summary>
    /// NonmemberTipsWithImage.xaml 的交互逻辑
    /// </summary>
    public partial class NonmemberTipsWithImage : Window
    {
        bool IsCancel = false;
        public NonmemberTipsWithImage(bool isPage = false)
        {
            this.InitializeComponent();
            this.Tag = isPage;
            if (isPage)
            {
                this.btnCancel.Content = $"只转{SystemInfos.Singleton.MaxPage}页";
            }
            else
                this.btnCancel.Content = "带水印转换";
            this.DataContext = SystemInfos.Singleton;
            this.Closing += this.NonmemberTipsWithImage_Closing;
            this.SetWindowCenterOwner(null);
        }

        private void NonmemberTipsWithImage_Closing(object sender, EventArgs e)
        {
            if (!IsCancel)
                this.DialogResult = false;
        }

        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            GotoBuy();
        }
        private void Run_MouseDown(object sender, MouseButtonEventArgs e)
        {
            GotoBuy();
        }
        private void GotoBuy()
        {
            SoftUtility.ActionPublisher.OnUserAction(UserActionsEnum.GotoBuy);
            this.DialogResult = true;

        }

        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            // Unlike NonmemberTips, this limited option returns true without checking any trial
            // allowance.
            IsCancel = true;
            this.DialogResult = true;
        }
    }
}
