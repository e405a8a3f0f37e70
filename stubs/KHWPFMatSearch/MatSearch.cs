// Stand-in for the Evlavel in-house WPF matter search library KHWPFMatSearch (absent): the advanced search screen is not rebuilt; a plain dialog takes the case code and offers the caller's choice buttons.
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Xml;

namespace KHWPFMatSearch
{
    public class Globals
    {
        /// <summary>
        /// The word the screens use for a case.
        /// </summary>
        public static string CaseLabel = "Case";
    }

    /// <summary>
    /// One case in a list of cases.
    /// </summary>
    public class MatterItem
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
    }

    /// <summary>
    /// The case chosen in the search.
    /// </summary>
    public class MatterListEntry
    {
        public string Matter { get; set; } = string.Empty;
        public string Name { get; set; } = string.Empty;
        public string Description { get; set; } = string.Empty;
    }

    /// <summary>
    /// A button the search offers to confirm the choice.
    /// </summary>
    public class MatterSearchChoice
    {
        public string ButtonOption { get; set; }
        public bool DefaultOption { get; set; }
    }

    public class MatSearch
    {
        /// <summary>
        /// Shows the search dialog; bCancel stays false and oSelected holds the case only when the
        /// user confirms a non-empty code with one of the choice buttons. The four flags, the text
        /// and oXml are taken as given and not used here.
        /// </summary>
        public void AdvancedMatterSearchForFramework(Window oOwner, IntPtr hOwner, string sHandler, string sTitle, string sCaption, ref bool bCancel, ref List<MatterSearchChoice> aChoices, ref MatterListEntry oSelected, bool bFlag1, bool bFlag2, bool bFlag3, bool bFlag4, string sText, ref XmlDocument oXml)
        {
            var oWin = new Window { Title = sTitle, Owner = oOwner, SizeToContent = SizeToContent.WidthAndHeight, WindowStartupLocation = WindowStartupLocation.CenterOwner, ResizeMode = ResizeMode.NoResize };
            var oPanel = new StackPanel { Margin = new Thickness(10) };
            oPanel.Children.Add(new TextBlock { Text = sCaption + " (" + Globals.CaseLabel + " code):" });
            var tbCode = new TextBox { MinWidth = 250, Margin = new Thickness(0, 5, 0, 10) };
            oPanel.Children.Add(tbCode);
            var oButtons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right };
            foreach (MatterSearchChoice oChoice in aChoices ?? new List<MatterSearchChoice>())
            {
                var btnChoice = new Button { Content = oChoice.ButtonOption, IsDefault = oChoice.DefaultOption, MinWidth = 75, Margin = new Thickness(5, 0, 0, 0) };
                btnChoice.Click += (s, e) => { if (tbCode.Text.Trim().Length > 0) oWin.DialogResult = true; };
                oButtons.Children.Add(btnChoice);
            }
            oButtons.Children.Add(new Button { Content = "Cancel", IsCancel = true, MinWidth = 75, Margin = new Thickness(5, 0, 0, 0) });
            oPanel.Children.Add(oButtons);
            oWin.Content = oPanel;
            tbCode.Focus();

            bCancel = oWin.ShowDialog() != true;
            if (!bCancel)
                oSelected = new MatterListEntry { Matter = tbCode.Text.Trim() };
        }
    }
}
