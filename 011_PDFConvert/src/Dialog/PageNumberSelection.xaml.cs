/*
 * Lets the user pick which pages of one file to convert, or how to split it, and writes the choice
 * back to the shared item. The constructor rebuilds the previous choice by parsing the item's
 * display string PageRangeSaveShow and checking the matching radio button and box. Checking a
 * button or typing in a box routes through UpdateSelectValue, which keeps m_SelectRange as a
 * page-range string and shows the selected page count. On OK, m_SelectRange becomes PageRangeSave,
 * InitPageList is called again, and a display string is built from whichever radio button is
 * checked.
 */
using SolnoLiaTech.Helper;
using Microsoft.Win32;
using PDFConvert.Common;
using PDFConvert.Common.BllConvert;
using PDFConvert.Common.Enums;
using PDFConvert.Common.Models;
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace PDFConvert.Dialog
{
    /// <summary>
    /// PageNumberSelection.xaml 的交互逻辑
    /// </summary>
    public partial class PageNumberSelection : Window
    {
        private AbstractConvert m_Convert;   // Convert基类
        private ItemInfomation m_Item;  // 文件信息类
        /// <summary>
        /// Range string built by UpdateSelectValue, e.g. "1-5" or "1,3,5,"; "全部" means all pages,
        /// and it stays null until some box or button updates it.
        /// </summary>
        private string m_SelectRange;    //选择页面范围
        private bool bIsLoaded = false;

        /// <summary>
        /// 初始化页面范围输入框
        /// </summary>
        /// <param name="convert">Convert基类</param>
        /// <param name="info">文件信息类</param>
        /// <param name="isSplit">是否是分割模式</param>
        public PageNumberSelection(AbstractConvert convert, ItemInfomation info, bool isSplit = false)
        {
            //初始化组件
            InitializeComponent();
            // Split mode is kept in Tag and cast back to bool in btnOK_Click, where it decides
            // whether Pattern is set.
            this.Tag = isSplit;
            //赋值
            m_Convert = convert;
            m_Item = info;
            SelectValue.Text = string.Format("已选中{0}页", m_Item.MaxConvertPages);

            // Set before the radio buttons are checked below, so their Checked events already
            // recompute m_SelectRange and the count while the dialog is restored.
            bIsLoaded = true;

            if (isSplit)
            {
                DialogTitlebox.WinTitleText = "分割模式";
            }


            string mode = m_Item.PageRangeSaveShow;
            m_Convert.InitPageList(m_Item, true, false);
            // A blank or "全部" display string restores as "first N pages" with N equal to
            // MaxConvertPages.
            if (string.IsNullOrWhiteSpace(mode) || mode == "全部")
            {
                Before.IsChecked = true;
                BeforeBox.Text = m_Item.MaxConvertPages.ToString();
            }
            else if (mode.StartsWith("每"))
            {
                Every.IsChecked = true;
                // The "每" and "自定义" modes restore from PageRangeSave, the raw range, because their
                // display strings do not hold the typed value.
                EveryBox.Text = m_Item.PageRangeSave;
            }
            else if (mode.StartsWith("转换前"))
            {
                Before.IsChecked = true;
                BeforeBox.Text = m_Item.PageRangeSaveShow.Replace("转换前", "").Replace("页", "");
            }
            else if (mode.StartsWith("转换后"))
            {
                After.IsChecked = true;
                AfterBox.Text = m_Item.PageRangeSaveShow.Replace("转换后", "").Replace("页", "");
            }
            else if (mode.StartsWith("仅选择"))
            {
                ParityPage.IsChecked = true;
                var parityMode = m_Item.PageRangeSaveShow.Replace("仅选择", "").Replace("页", "");
                // Falls back to "奇数" when the stored parity text matches none of the combo box's
                // TextBlock items.
                ParityPageBox.SelectedValue = ParityPageBox.Items.OfType<TextBlock>().Count(x => x.Text == parityMode) > 0 ? parityMode : "奇数";
            }
            else if (mode.StartsWith("自定义"))
            {
                Customize.IsChecked = true;
                CustomizeBox.Text = m_Item.PageRangeSave;
            }

            this.SetWindowCenterOwner(null);
        }

        /// <summary>
        /// 点击取消
        /// </summary>
        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
            Close();
        }

        /// <summary>
        /// 点击确定
        /// </summary>
        private void btnOK_Click(object sender, RoutedEventArgs e)
        {
            // A blank selection is stored as "全部" so PageRangeSave is never empty when
            // InitPageList parses it.
            m_Item.PageRangeSave = string.IsNullOrWhiteSpace(m_SelectRange) ? "全部" : m_SelectRange;
            //页面范围解析
            m_Convert.InitPageList(m_Item, true, false);

            // 判断转换页面状态
            // 如果选中全部转换，直接设置显示 全部
            if (m_SelectRange == "全部")
            {
                m_Item.PageRangeSaveShow = "全部";
            }
            else
            {

                if (Every.IsChecked.HasValue && Every.IsChecked.Value)
                {
                    m_Item.PageRangeSaveShow = "每" + m_SelectRange + "页分割";
                }
                else if (Before.IsChecked.HasValue && Before.IsChecked.Value)
                {
                    m_Item.PageRangeSaveShow = "转换前" + BeforeBox.Text + "页";
                }
                else if (After.IsChecked.HasValue && After.IsChecked.Value)
                {
                    m_Item.PageRangeSaveShow = "转换后" + AfterBox.Text + "页";
                }
                else if (ParityPage.IsChecked.HasValue && ParityPage.IsChecked.Value)
                {
                    m_Item.PageRangeSaveShow = string.Format("仅选择{0}页", ParityPageBox.SelectedValue);
                }
                else if (Customize.IsChecked.HasValue && Customize.IsChecked.Value)
                {
                    // Custom mode shows the page count from MaxConvertPages, read after
                    // InitPageList has run on the new range.
                    m_Item.PageRangeSaveShow = string.Format("自定义,共{0}页", m_Item.MaxConvertPages);
                }
            }

            //处理是分割模式下的情况
            if (Every.IsChecked.HasValue && (bool)this.Tag && Every.IsChecked.Value)
            {
                m_Item.Pattern = ConvertPattern.Every;
            }
            else if (Customize.IsChecked.HasValue && (bool)this.Tag && Customize.IsChecked.Value)
            {
                m_Item.Pattern = ConvertPattern.Customize;
            }

            DialogResult = true;
            Close();

        }

        /// <summary>
        /// 页面范围改变事件
        /// </summary>
        private void TextBox_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (sender is TextBox tb)
            {
                // Spaces become commas so "1 3 5" parses like "1,3,5". Setting Text raises
                // TextChanged again, and the caret is put back where it was because the
                // reassignment resets it.
                var caret = tb.SelectionStart;
                tb.Text = tb.Text.Replace(" ", ",");
                tb.SelectionStart = caret;
                UpdateSelectValue(tb.Name, tb.Text);
            }
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            if (sender is TextBox tb)
            {
                // The custom box accepts digits, ASCII and full-width commas, and hyphens; input
                // containing none of these is blocked.
                if (tb.Name == "CustomizeBox")
                {
                    var regexCustomize = new Regex("^[^0-9,，-]*$");
                    e.Handled = regexCustomize.IsMatch(e.Text);
                    return;
                }
                var regex = new Regex("^[^0-9]*$");
                // Other boxes take digits only, and once the text already holds five digits in a
                // row, further input is blocked.
                e.Handled = regex.IsMatch(e.Text) || new Regex("[0-9]{5,}").IsMatch(tb.Text);
                
            }
        }

        private void PageModeChanged_Checked(object sender, RoutedEventArgs e)
        {
            // Returns until the constructor sets the flag, so Checked events raised while
            // InitializeComponent builds the controls are ignored.
            if (!bIsLoaded)
            {
                return;
            }

            var textBoxName = "";
            var value = "";
            if (sender is FrameworkElement fm)
            {
                //实时更新连接
                switch (fm.Name)
                {
                    case "Every":
                        textBoxName = EveryBox.Name;
                        value = EveryBox.Text;
                        break;
                    case "Before":
                        textBoxName = BeforeBox.Name;
                        value = BeforeBox.Text;
                        break;
                    case "After":
                        textBoxName = AfterBox.Name;
                        value = AfterBox.Text;
                        break;
                    case "ParityPage":
                    // The parity button and its combo box share one branch; nothing updates unless
                    // the parity button is checked.
                    case "ParityPageBox":
                        if (ParityPage.IsChecked != true)
                        {
                            return;
                        }
                        textBoxName = ParityPageBox.Name;
                        if (ParityPageBox.SelectedValue == null)
                        {
                            // With no parity selected, the first item is selected and the method
                            // returns without updating the count.
                            ParityPageBox.SelectedIndex = 0;
                            return;
                        }
                        value = ParityPageBox.SelectedValue?.ToString();
                        break;
                    case "Customize":
                        textBoxName = CustomizeBox.Name;
                        value = CustomizeBox.Text;
                        break;
                }
            }
            // Senders not named in the switch leave textBoxName empty, and UpdateSelectValue then
            // does nothing.
            UpdateSelectValue(textBoxName, value);
        }

        private void UpdateSelectValue(string textBoxName, string value)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(textBoxName))
                {
                    var text = value?.Trim();
                    // An empty box means all pages, except for the parity combo, whose range is
                    // always generated.
                    if (string.IsNullOrWhiteSpace(text) && textBoxName != "ParityPageBox")
                    {
                        m_SelectRange = "全部";
                    }
                    else
                    {
                        if (text?.EndsWith("-") == true)
                        {
                            // A trailing hyphen means a range is still being typed, such as "3-",
                            // so the last valid selection is kept.
                            return;
                        }
                        switch (textBoxName)
                        {
                            case "EveryBox":
                                m_SelectRange = text;
                                break;
                            case "BeforeBox":
                                // First N pages: N of 5 gives "1-5".
                                m_SelectRange = "1-" + text;
                                break;
                            case "AfterBox":
                                // Last N pages: with TotalPages 10 and N 3, firstPage is 8 and the range
                                // is "8-10". A non-number throws and falls back to all pages.
                                var firstPage = m_Item.TotalPages - Convert.ToInt32(text) + 1;
                                m_SelectRange = $"{firstPage}-{m_Item.TotalPages}";
                                break;
                            case "ParityPageBox":
                                var n = 1;
                                text = "";
                                if (value == "偶数")
                                {
                                    n = 2;
                                }
                                // Builds a comma list with a trailing comma: 5 pages gives
                                // "1,3,5," for odd and "2,4," for even.
                                while (n <= m_Item.TotalPages)
                                {
                                    text += n + ",";
                                    n += 2;
                                }
                                m_SelectRange = text;
                                break;
                            case "CustomizeBox":
                                m_SelectRange = text;
                                break;
                        }
                        // For the numeric boxes, N at or above TotalPages means all pages; with 10
                        // pages, "10" or "12" gives "全部". This runs after the switch, so a
                        // negative start from AfterBox is replaced before GetPage sees it.
                        if (textBoxName != "CustomizeBox" && textBoxName != "ParityPageBox" && m_Item.TotalPages - Convert.ToInt32(text) <= 0)
                        {
                            m_SelectRange = "全部";
                        }
                    }

                    // The count comes from parsing m_SelectRange with FPageNum.GetPage; "全部" uses
                    // TotalPages directly.
                    var maxConvertPages = m_SelectRange == "全部" ? m_Item.TotalPages : FPageNum.GetPage(m_SelectRange).Count;
                    SelectValue.Text = string.Format("已选中{0}页", maxConvertPages);
                    return;
                }
            }
            catch (Exception)
            {
                // Any failure, such as a non-numeric or overflowing number or a range GetPage
                // cannot parse, resets the selection to all pages.
                m_SelectRange = "全部";
                SelectValue.Text = string.Format("已选中{0}页", m_Item.TotalPages);
            }
        }
    }
}
