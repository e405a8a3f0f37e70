/*
 * Prompts a non-member to buy or continue. The buy button and the link both publish GotoBuy and
 * return true. Cancel returns true only when the current converter still has trial uses left in
 * SystemInfos, and closing the window any other way returns false.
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
    /// NonmemberTips.xaml 的交互逻辑
    /// </summary>
    public partial class NonmemberTips : Window
    {
        bool IsCancel = false;

        /// <summary>
        /// Trial allowance for the current converter, looked up by its name in
        /// MaxUserOtherFeaturesValue; it stays 0 when there is no entry.
        /// </summary>
        int TrialTime = 0;
        public NonmemberTips(bool isPageSelect = false)
        {
            this.InitializeComponent();
            this.Tag = isPageSelect;
            if (SystemInfos.Singleton.MaxUserOtherFeaturesValue.ContainsKey(SystemInfos.Singleton.CurrentConverter.ToString()))
                TrialTime = SystemInfos.Singleton.MaxUserOtherFeaturesValue[SystemInfos.Singleton.CurrentConverter.ToString()];
            // The window is shortened to 168 when neither page selection nor a trial applies.
            if (!isPageSelect && TrialTime == 0)
                this.Height = 168;
            this.DataContext = SystemInfos.Singleton;
            this.Closing += this.NonmemberTips_Closing;
            this.SetWindowCenterOwner(null);
        }

        /// <summary>
        /// IsCancel shows that the Cancel button has already chosen the result.
        /// </summary>
        private void NonmemberTips_Closing(object sender, EventArgs e)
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
            // Reads the allowance again at click time rather than relying on the value read in the
            // constructor.
            if (SystemInfos.Singleton.MaxUserOtherFeaturesValue.ContainsKey(SystemInfos.Singleton.CurrentConverter.ToString()))
                TrialTime = SystemInfos.Singleton.MaxUserOtherFeaturesValue[SystemInfos.Singleton.CurrentConverter.ToString()];
            IsCancel = true;
            if (TrialTime == 0)
            {
                this.DialogResult = false;
                return;
            }
            this.DialogResult = true;
        }
    }
}
