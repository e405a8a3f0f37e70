/*
 * Shows the member invitation dialog centred on its owner. Its image button publishes a GotoBuy
 * user action and closes the dialog with a true result.
 */
using SolnoLiaTech.Enums;
using SolnoLiaTech.Helper;
using SolnoLiaTech.Utility.SoftUtility;
using PDFConvert.Properties;
using System.Windows;
using System.Windows.Controls;

namespace PDFConvert.Dialog
{
    /// <summary>
    /// MemberInvitation.xaml 的交互逻辑
    /// </summary>
    public partial class MemberInvitation : Window
    {
        public MemberInvitation()
        {
            this.InitializeComponent();
            this.SetWindowCenterOwner(null);

        }
        private void ImagesButton_Click(object sender, RoutedEventArgs e)
        {
            SoftUtility.ActionPublisher.OnUserAction(UserActionsEnum.GotoBuy);
            // Setting DialogResult closes the window and makes ShowDialog return true.
            this.DialogResult = true;
        }
    }
}
