/*
 * Prompts for a file password in one of two modes chosen by the constructor's flag, stored in Tag.
 * In encrypt mode the entered text becomes the item's OwnPassword; otherwise it is stored as
 * Password and checked by asking the converter for the page count, which also refreshes the item's
 * page totals. Typed and pasted input are both limited to the same character set.
 */
using SolnoLiaTech.Helper;
using PDFConvert.Common;
using PDFConvert.Common.Models;
using System;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PDFConvert.Dialog
{
    /// <summary>
    /// WinPassword.xaml 的交互逻辑
    /// </summary>
    public partial class WinPassword : Window
    {
        private AbstractConvert m_Convert;       // Convert基类
        private ItemInfomation m_Item;            // 文件信息类

        /// <summary>
        /// 初始化
        /// </summary>
        /// <param name="convert">Convert基类</param>
        /// <param name="info">文件信息类</param>
        public WinPassword(AbstractConvert convert, ItemInfomation info, bool isEncrypt = false)
        {
            //初始化组件
            InitializeComponent();
            this.Tag = isEncrypt;
            //赋值
            m_Convert = convert;
            m_Item = info;

            //更新文件名
            txtFileName.Text = info.DisplayFileName;

            txtFileName.ToolTip = info.DisplayFileName;

            this.SetWindowCenterOwner(null);
        }

        /// <summary>
        /// 确定按键事件
        /// </summary>
        private void OK_Click(object sender, RoutedEventArgs e)
        {
            //获取密码
            string pwd = txtPassword.Password.Trim();

            // Encrypt mode requires a non-blank password; on failure the window stays open.
            if ((bool)this.Tag)
            {
                if (string.IsNullOrWhiteSpace(pwd))
                {
                    FileConvertChannel.ShowMessage("密码不能为空，请重新输入", false);
                    return;
                }
                m_Item.OwnPassword = pwd;
                this.DialogResult = true;
            }
            else
            {
                m_Item.Password = pwd;
                // A result of -1 means the password was rejected; the item keeps the wrong
                // Password and the dialog stays open for another try.
                var pageCount = m_Convert.GetPageCount(m_Item);
                if (pageCount == -1)
                {
                    FileConvertChannel.ShowMessage("密码错误，请重新输入", false);
                    return;
                }
                m_Item.TotalPages = pageCount;
                m_Item.TotalPagesStr = pageCount.ToString();
                // After unlocking, every page is selected for conversion by default.
                m_Item.MaxConvertPages = m_Item.TotalPages;
                this.DialogResult = true;
            }



        }

        /// <summary>
        /// 密码禁止特殊输入
        /// </summary>
        private void PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // Allowed are letters, digits and the listed punctuation; any other character blocks
            // the whole input. This pattern must stay the same as the one in OnPreviewCanExecute.
            var regex = new Regex("[^A-Za-z0-9_%&',;=?$\\x22\\+\\-\\*\\.`~]+");
            var hasSpecialChars = regex.IsMatch(e.Text);
            if (hasSpecialChars)
            {
                FileConvertChannel.ShowMessage("密码含有特殊字符，请重新输入", false);
            }
            e.Handled = hasSpecialChars;
        }


        /// <summary>
        /// 取消按键事件
        /// </summary>
        private void Cancel_Click(object sender, RoutedEventArgs e)
        {
            CancelButton.IsCancel = false;
            FileConvertChannel.ShowMessage("文件已被加密码，取消密码，此文件将移除!", false);
            if (this.IsVisible)
            {
                // WPF throws if DialogResult is set on a window that is not showing as a dialog,
                // hence the visibility check.
                this.DialogResult = false;
            }
            this.Close();
        }

        private void OnPreviewCanExecute(object sender, CanExecuteRoutedEventArgs e)
        {
            if (e.Command == ApplicationCommands.Paste)
            {
                // Paste is disabled when the clipboard text holds any character outside the
                // allowed set; an empty clipboard passes.
                var str = Clipboard.GetText(TextDataFormat.Text);
                var regex = new Regex("[^A-Za-z0-9_%&',;=?$\\x22\\+\\-\\*\\.`~]+");
                var hasSpecialChars = regex.IsMatch(str);
                if (hasSpecialChars)
                {
                    FileConvertChannel.ShowMessage("密码含有特殊字符，请重新输入", false);
                    e.CanExecute = false;
                    e.Handled = true;
                }
            }
        }
    }
}
