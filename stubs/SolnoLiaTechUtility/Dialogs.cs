// Stand-in for the vendor library's message dialogs (DlgMessage, DlgMessageEx) that 011_PDFConvert shows.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using SolnoLiaTech.Helper;

namespace SolnoLiaTech.Dialogs
{
    public static class DlgMessage
    {
        /// <summary>
        /// A message with an OK button and, when asked, a Cancel button; true when OK was chosen.
        /// </summary>
        public static bool OkCancel(string message, string title, string icon, bool isShowCancel, string okText, string cancelText)
        {
            DlgMessageEx dialog = new DlgMessageEx();
            dialog.SetInitValue(title, new List<Inline> { new Run(message) }, okText, isShowCancel ? cancelText : "", false, isShowCancel, true);
            return dialog.ShowDialog() == true;
        }

        /// <summary>
        /// A question with a yes (ok) and a no (cancel) answer; true for yes.
        /// </summary>
        public static bool Ask(string message, string title, string icon, string okText, string cancelText, bool isShowCancel)
        {
            return OkCancel(message, title, icon, isShowCancel, okText, cancelText);
        }
    }

    /// <summary>
    /// A message window with formatted text and up to two buttons.
    /// </summary>
    public class DlgMessageEx : Window
    {
        private readonly TextBlock m_Message = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(20) };
        private readonly Button m_Ok = new Button { MinWidth = 80, Margin = new Thickness(10), IsDefault = true };
        private readonly Button m_Cancel = new Button { MinWidth = 80, Margin = new Thickness(10), IsCancel = true };

        public DlgMessageEx()
        {
            Width = 360;
            SizeToContent = SizeToContent.Height;
            ResizeMode = ResizeMode.NoResize;
            m_Ok.Click += (s, e) => DialogResult = true;
            m_Cancel.Click += (s, e) => DialogResult = false;
            StackPanel buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            buttons.Children.Add(m_Ok);
            buttons.Children.Add(m_Cancel);
            StackPanel panel = new StackPanel();
            panel.Children.Add(m_Message);
            panel.Children.Add(buttons);
            Content = panel;
            this.SetWindowCenterOwner(null);
        }

        /// <summary>
        /// A button whose text is empty, or whose flag is off, is hidden; without a close box the
        /// window can only be left by its buttons.
        /// </summary>
        public void SetInitValue(string title, List<Inline> contents, string okText, string cancelText, bool isSuccess,
            bool isShowCancel, bool isShowOk, bool IsClosingVisible = false)
        {
            Title = title;
            m_Message.Inlines.Clear();
            m_Message.Inlines.AddRange(contents);
            m_Ok.Content = okText;
            m_Cancel.Content = cancelText;
            m_Ok.Visibility = isShowOk && !string.IsNullOrEmpty(okText) ? Visibility.Visible : Visibility.Collapsed;
            m_Cancel.Visibility = isShowCancel && !string.IsNullOrEmpty(cancelText) ? Visibility.Visible : Visibility.Collapsed;
            WindowStyle = IsClosingVisible ? WindowStyle.ToolWindow : WindowStyle.None;
        }

        public static bool OkCancel(string message, string title, bool isSuccess, bool isShowCancel, string okText, string cancelText,
            bool isShowOk, bool IsClosingVisible = false)
        {
            DlgMessageEx dialog = new DlgMessageEx();
            dialog.SetInitValue(title, new List<Inline> { new Run(message) }, okText, cancelText, isSuccess, isShowCancel, isShowOk, IsClosingVisible);
            return dialog.ShowDialog() == true;
        }
    }
}
