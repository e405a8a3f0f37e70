/*
 * Code-behind for a two-tab dialog where the user picks a case and then a document belonging to
 * it. The constructor fills the recent-case list and the code-column sample text from the
 * database. The first activation restores pin states and window geometry from a per-user registry
 * subkey. Choosing a case enables the Documents tab; entering that tab optionally loads a folder
 * tree, and then a short one-shot timer lists the documents. Double-clicking a document stores it
 * in SelectedDocument and closes the window with a true DialogResult. Column widths, pin states
 * and window geometry are written back to the same subkey as they change.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using Microsoft.VisualBasic.CompilerServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml;
using ComponentLogon;
using GalvoNix;
using KHWPFMatSearch;

namespace DaldaNo
{
    [DesignerGenerated]
    internal partial class DocumentSelectorWindow : Window, System.Windows.Markup.IComponentConnector
    {
        /// <summary>
        /// Code, client name and description of the chosen case. All three are empty until a case
        /// is chosen and are reset when the Cases tab is reselected. ListDocuments and
        /// dfControl_GetTreeView read them to build their queries.
        /// </summary>
        private string msSelectedMatter;
        private string msSelectedClientName;
        private string msSelectedDescription;
        /// <summary>
        /// One-shot timer that delays the folder-tree reload until the dispatcher is idle. It is
        /// non-null only between PrepareDocumentsTab and the first tick.
        /// </summary>
        private DispatcherTimer dtReloadDocFolder;
        private DSDocumentListItem.ListDocumentType _DoListDocumentType;
        /// <summary>
        /// Listing mode passed on to DSDocumentListItem.GetDocumentList on every listing. Nothing
        /// in this class assigns it, so its value comes from whoever creates the window.
        /// </summary>
        public DSDocumentListItem.ListDocumentType DoListDocumentType
        {
            get => _DoListDocumentType;
            set => _DoListDocumentType = value;
        }

        private DSDocumentListItem _SelectedDocument;

        /// <summary>
        /// Holds the document that was double-clicked. It is set just before the window closes with
        /// DialogResult true, and stays null otherwise.
        /// </summary>
        public DSDocumentListItem SelectedDocument
        {
            get => _SelectedDocument;
            set => _SelectedDocument = value;
        }

        private DispatcherTimer _dtSearchDocuments;

        /// <summary>
        /// Debounce timer for the document listing. StartListDocumentsTimer replaces it and
        /// StopListDocumentsTimer discards it, so at most one listing is pending.
        /// </summary>
        private DispatcherTimer dtSearchDocuments
        {
            get => _dtSearchDocuments;
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set => _dtSearchDocuments = value;
        }

        /// <summary>
        /// Whether the folder pane stays open when the mouse leaves it. It is loaded from the
        /// registry on first activation and flipped by ToggleDocFolderPin.
        /// </summary>
        private bool mbDocFoldersPinned;

        public DocumentSelectorWindow()
        {
            // Activated is used for the one-time setup because the native window handle and the
            // saved layout are only applied once the window is actually shown.
            this.Activated += DocumentSelectorWindow_Activated;
            this.msSelectedMatter = string.Empty;
            this.msSelectedClientName = string.Empty;
            this.msSelectedDescription = string.Empty;
            this.SelectedDocument = null;
            this.mbDocFoldersPinned = false;
            // InitializeComponent must run before the control properties below are used, because
            // Connect assigns them while the XAML loads.
            this.InitializeComponent();
            this.tiCases.Header = this.tiCases.Header.ToString().Replace("Case", KHWPFMatSearch.Globals.CaseLabel);
            this.tbSelectedCaseLabel.Text = KHWPFMatSearch.Globals.CaseLabel + ":";
            // A failed KHData construction is swallowed. The rest of the constructor is then
            // skipped, the recent-case list stays unbound and tbCodeWidth keeps its XAML text.
            KHData oKH = null;
            try
            {
                oKH = new KHData();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }
            if (oKH is not null)
            {
                // Default sample widths: six "W" characters for the client part and four zeros for
                // the matter digits.
                string sMaxCLLength = "WWWWWW", sMaxMatDigitsLength = "0000";
                OleDbParameter oParamHandlerCode = null;
                try
                {
                    // The handler parameter is only built when a logged-on handler code exists.
                    // With no handler, oParams stays null and the wizard-data fetch is skipped, so
                    // the default widths are kept.
                    oParamHandlerCode = new OleDbParameter("@LoginHandlerCode", OleDbType.VarChar, 10);
                    if (!string.IsNullOrEmpty(LogonHandler.sHandler))
                        oParamHandlerCode.Value = LogonHandler.sHandler;
                    else
                        oParamHandlerCode = null;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    oParamHandlerCode = null;
                    ProjectData.ClearProjectError();
                }
                OleDbParameter[] oParams = null;
                if (oParamHandlerCode is not null)
                {
                    oParams = new[] { oParamHandlerCode };
                }

                if (oParams is not null)
                {
                    System.Data.DataSet oDS = null;
                    try
                    {
                        oDS = oKH.FillDataSet("[dbo].[ky_NETWizFetchMatterWizardData]", oParams, true);
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        var ex1 = ex;
                        ProjectData.ClearProjectError();
                    }

                    if (oDS is not null)
                    {
                        if (oDS.Tables is not null)
                        {
                            // The widths are read from result tables 9 and 10, so more than ten
                            // tables are required. With fewer tables, the defaults stand.
                            if (oDS.Tables.Count > 10)
                            {
                                if (oDS.Tables[9].Rows is not null)
                                {
                                    // Takes the first MaxCLCode characters of a ten-character
                                    // template. For example, MaxCLCode 6 gives "WWWWWW". MaxMatNum
                                    // does the same with zeros, so 6 and 4 produce the text
                                    // "WWWWWW/0000".
                                    if (oDS.Tables[9].Rows.Count > 0)
                                        sMaxCLLength = "WWWWWWWWWW".Substring(0, Conversions.ToInteger(oDS.Tables[9].Rows[0]["MaxCLCode"]));
                                }

                                if (oDS.Tables[10].Rows is not null)
                                {
                                    if (oDS.Tables[10].Rows.Count > 0)
                                        sMaxMatDigitsLength = "0000000000".Substring(0, Conversions.ToInteger(oDS.Tables[10].Rows[0]["MaxMatNum"]));
                                }
                            }
                        }

                        try
                        {
                            oDS.Dispose();
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                        }

                        oDS = null;
                    }
                }

                this.tbCodeWidth.Text = sMaxCLLength + "/" + sMaxMatDigitsLength;
                var oMatterList = new List<MatterItem>();
                try
                {
                    string sXMLSearch;
                    // Builds the XML request for the matter search, doubling any single quote in
                    // the handler code. If LogonHandler.sHandler is null, Replace throws, and the
                    // outer catch leaves the list empty.
                    sXMLSearch = "<search closed=\"N\" orderby=\"\" order=\"ASC\" howmany=\"500\" handler=\"" + LogonHandler.sHandler.Replace("'", "''") + "\" which=\"2\" search=\"\" departmentfilter=\"\" worktypefilter=\"\" filecolourfilter=\"\" />";

                    OleDbParameter oPSearch = new OleDbParameter("@Search", OleDbType.VarWChar, -1);
                    oPSearch.Value = sXMLSearch;
                    OleDbParameter[] oSearchParams = { oPSearch };

                    System.Data.DataSet oDS = null;
                    try
                    {
                        oDS = oKH.FillDataSet("[dbo].[ky_NETSPXMLMatterSearch2]", oSearchParams, true);
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        var ex2 = ex;
                        ProjectData.ClearProjectError();
                    }

                    if (oDS is not null)
                    {
                        if (oDS.Tables is not null)
                        {
                            if (oDS.Tables.Count > 0)
                            {
                                if (oDS.Tables[0].Rows is not null)
                                {
                                    // Each row of the first result table becomes one MatterItem,
                                    // taking its Code, Name and Description columns.
                                    foreach (System.Data.DataRow dr in oDS.Tables[0].Rows)
                                    {
                                        var result = new MatterItem
                                        {
                                            Code = Conversions.ToString(dr["Code"]),
                                            Name = Conversions.ToString(dr["Name"]),
                                            Description = Conversions.ToString(dr["Description"])
                                        };

                                        oMatterList.Add(result);
                                    }
                                }
                            }
                        }

                        try
                        {
                            oDS.Dispose();
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                        }

                        oDS = null;
                    }
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    var ex3 = ex;
                    ProjectData.ClearProjectError();
                }

                // Bound even when the search failed, so the list shows empty rather than stale.
                this.lvRecentCases.ItemsSource = oMatterList;
                try
                {
                    oKH.Dispose();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }

                oKH = null;
            }
        }

        /// <summary>
        /// Clears the minimize-box style bit on the native window. It needs a real handle, so it is
        /// only called from the Activated handler.
        /// </summary>
        private void DisableMinimizeButton(Window oWin)
        {
            IntPtr hWnd;
            var oHelper = new System.Windows.Interop.WindowInteropHelper(oWin);
            hWnd = oHelper.Handle;
            oHelper = null;
            int nStyle = GetWindowLong((int)hWnd, GWL_Style);
            // OR-then-subtract always clears the bit. If the bit was already set, the OR changes
            // nothing and the subtraction removes it. If it was clear, the OR sets it first, so
            // the subtraction cannot borrow into other bits.
            nStyle |= WS_MINIMIZEBOX;
            nStyle -= WS_MINIMIZEBOX;
            SetWindowLong((int)hWnd, GWL_Style, nStyle);
        }

        /// <summary>
        /// Opens the window's settings subkey for read and write, creating it on first use. The
        /// parent key is closed before returning. The result is null only when both opening and
        /// creating fail. Callers must Close the returned key.
        /// </summary>
        private Microsoft.Win32.RegistryKey GetDSW()
        {
            Microsoft.Win32.RegistryKey oRK = RegCode.GetAppRegistryKey();
            Microsoft.Win32.RegistryKey oSK = null;
            try
            {
                oSK = oRK.OpenSubKey("DocumentSelectorWindow", Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                var ex1 = ex;
                ProjectData.ClearProjectError();
            }

            if (oSK is null)
            {
                try
                {
                    oSK = oRK.CreateSubKey("DocumentSelectorWindow");
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
            }

            oRK?.Close();
            return oSK;
        }

        private void DocumentSelectorWindow_Activated(object sender, EventArgs e)
        {
            // Unsubscribes immediately so that the restore runs only on the first activation, not
            // each time the window regains focus.
            this.Activated -= DocumentSelectorWindow_Activated;
            this.DisableMinimizeButton(this);
            var oSK = this.GetDSW();
            // Pin flags are stored as "True"/"False" strings, as written by ToggleDocFolderPin and
            // the preview pin handlers. A value that does not convert leaves the current state
            // unchanged.
            string sDocFolders = Conversions.ToString(oSK.GetValue("DocFoldersPinned", "False"));
            try
            {
                this.mbDocFoldersPinned = Conversions.ToBoolean(sDocFolders);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }

            string sPreview = Conversions.ToString(oSK.GetValue("PreviewPinned", "False"));
            try
            {
                this.pvPreview.Pinned = Conversions.ToBoolean(sPreview);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }

            // An empty "Maximized" value means no usable geometry was saved: the size handler
            // deletes all values and only rewrites them while the window overlaps a screen. In
            // that case the XAML position and size are kept.
            string sMaximized = Conversions.ToString(oSK.GetValue("Maximized", string.Empty));
            if (!string.IsNullOrEmpty(sMaximized))
            {
                // Each coordinate falls back to 0 when it is missing or unparsable, independently
                // of the others.
                int nLeft = 0, nTop = 0, nWidth = 0, nHeight = 0;
                try
                {
                    nLeft = Conversions.ToInteger(oSK.GetValue("Left", "0"));
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }

                try
                {
                    nTop = Conversions.ToInteger(oSK.GetValue("Top", "0"));
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }

                try
                {
                    nWidth = Conversions.ToInteger(oSK.GetValue("Width", "0"));
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }

                try
                {
                    nHeight = Conversions.ToInteger(oSK.GetValue("Height", "0"));
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }

                var oScreen = System.Windows.Forms.Screen.PrimaryScreen;
                var screenWorkingArea = oScreen.WorkingArea;
                // Clamps the saved rectangle into the primary screen's working area if the two
                // overlap at all. For example, with an area of 0..1920 and saved Left -50, Width
                // 800, the rectangle overlaps, so Left becomes 0 and the width stays 800. With
                // Left 1500, Width 800, the width is cut to 420.
                if (screenWorkingArea.Left <= (nLeft + nWidth) & screenWorkingArea.Right >= nLeft & screenWorkingArea.Top <= (nTop + nHeight) & screenWorkingArea.Bottom >= nTop)
                {
                    if (nLeft < screenWorkingArea.Left)
                        nLeft = screenWorkingArea.Left;
                    if (nTop < screenWorkingArea.Top)
                        nTop = screenWorkingArea.Top;
                    if (nWidth > (screenWorkingArea.Right - nLeft))
                        nWidth = screenWorkingArea.Right - nLeft;
                    if (nHeight > (screenWorkingArea.Bottom - nTop))
                        nHeight = screenWorkingArea.Bottom - nTop;
                }

                var oScreens = System.Windows.Forms.Screen.AllScreens;
                // Applies the same overlap-and-clamp test to every monitor in turn. A rectangle
                // spanning two screens can therefore be trimmed successively by each one it
                // overlaps.
                foreach (var oScreen1 in oScreens)
                {
                    oScreen = oScreen1;
                    screenWorkingArea = oScreen.WorkingArea;
                    if (screenWorkingArea.Left <= (nLeft + nWidth) & screenWorkingArea.Right >= nLeft & screenWorkingArea.Top <= (nTop + nHeight) & screenWorkingArea.Bottom >= nTop)
                    {
                        if (nLeft < screenWorkingArea.Left)
                            nLeft = screenWorkingArea.Left;
                        if (nTop < screenWorkingArea.Top)
                            nTop = screenWorkingArea.Top;
                        if (nWidth > (screenWorkingArea.Right - nLeft))
                            nWidth = screenWorkingArea.Right - nLeft;
                        if (nHeight > (screenWorkingArea.Bottom - nTop))
                            nHeight = screenWorkingArea.Bottom - nTop;
                    }
                }

                this.Left = nLeft;
                this.Top = nTop;
                // Left and Top are always applied. Width and Height are only applied when the
                // window is not restored maximized.
                if (Operators.CompareString(sMaximized, "True", false) == 0)
                    this.WindowState = WindowState.Maximized;
                else
                {
                    this.Height = nHeight;
                    this.Width = nWidth;
                }
            }

            oSK.Close();
            // Saving starts only after the restore above has run.
            SizeChanged += DocumentSelectorWindow_SizeChanged;
        }

        /// <summary>
        /// Rewrites the saved geometry on every size change. All five values are deleted first.
        /// Each DeleteValue sits in its own try because a missing value throws, and one missing
        /// value must not stop the other deletions.
        /// </summary>
        private void DocumentSelectorWindow_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            var oDSWin = this.GetDSW();
            try
            {
                oDSWin.DeleteValue("Left");
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }

            try
            {
                oDSWin.DeleteValue("Top");
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }

            try
            {
                oDSWin.DeleteValue("Height");
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }

            try
            {
                oDSWin.DeleteValue("Width");
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }

            try
            {
                oDSWin.DeleteValue("Maximized");
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }

            var oScreens = System.Windows.Forms.Screen.AllScreens;
            // Values are rewritten only if the window overlaps some screen's working area. A
            // window that is off every screen leaves nothing saved, so the next activation skips
            // the restore. With several overlapping screens, the same values are simply written
            // more than once.
            foreach (var oScreen in oScreens)
            {
                var screenWorkingArea = oScreen.WorkingArea;
                if (screenWorkingArea.Left <= (Left + Width) & screenWorkingArea.Right >= Left & screenWorkingArea.Top <= (Top + Height) & screenWorkingArea.Bottom >= Top)
                {
                    oDSWin.SetValue("Left", Left.ToString(), Microsoft.Win32.RegistryValueKind.String);
                    oDSWin.SetValue("Top", Top.ToString(), Microsoft.Win32.RegistryValueKind.String);
                    oDSWin.SetValue("Width", Width.ToString(), Microsoft.Win32.RegistryValueKind.String);
                    oDSWin.SetValue("Height", Height.ToString(), Microsoft.Win32.RegistryValueKind.String);
                    if (WindowState == WindowState.Maximized)
                        oDSWin.SetValue("Maximized", "True");
                    else
                        oDSWin.SetValue("Maximized", "False");
                }
            }

            oDSWin.Close();
        }

        /// <summary>
        /// OriginalSource is the element actually clicked. Its DataContext is fetched by late
        /// binding after checking by reflection that the property exists. A click on anything not
        /// bound to a MatterItem, such as a header, leaves oMatter null and is ignored.
        /// </summary>
        private void lvRecentCases_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            MatterItem oMatter = null;
            if (e.OriginalSource is not null)
            {
                if (e.OriginalSource.GetType().GetProperty("DataContext") is not null)
                {
                    try
                    {
                        oMatter = NewLateBinding.LateGet(e.OriginalSource, null, "DataContext", new object[0], null, null, null) as MatterItem;
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                }
            }

            if (oMatter is not null)
            {
                this.msSelectedMatter = oMatter.Code;
                this.msSelectedDescription = oMatter.Description;
                this.msSelectedClientName = oMatter.Name;
                this.tbSelectedCase.Text = oMatter.Code;
                this.tbSelectedCaseDescription.Text = this.msSelectedClientName.Trim() + " / " + this.msSelectedDescription.Trim();
                oMatter = null;
                // The Documents tab is enabled before it is made the selected tab. Clearing
                // tbSearch here does not start a listing, because tbSearch_TextChanged still sees
                // the Cases tab selected. The tab switch on the next line triggers
                // PrepareDocumentsTab instead.
                this.tiDocuments.IsEnabled = true;
                this.tbSearch.Text = string.Empty;
                this.tabMain.SelectedItem = this.tiDocuments;
            }
        }

        private void lvRecentCases_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The tab is disabled up front, so any selection that is not exactly one case leaves
            // it disabled. The previously stored case fields are not cleared here.
            this.tiDocuments.IsEnabled = false;
            if (this.lvRecentCases is null)
                return;
            if (this.lvRecentCases.SelectedItems is null)
                return;
            if (this.lvRecentCases.SelectedItems.Count != 1)
                return;
            var oMatter = (MatterItem)this.lvRecentCases.SelectedItem;
            if (oMatter is not null)
            {
                this.msSelectedMatter = oMatter.Code;
                this.msSelectedDescription = oMatter.Description;
                this.msSelectedClientName = oMatter.Name;
                this.tbSelectedCase.Text = oMatter.Code;
                this.tbSelectedCaseDescription.Text = this.msSelectedClientName.Trim() + " / " + this.msSelectedDescription.Trim();
                oMatter = null;
                this.tiDocuments.IsEnabled = true;
            }
        }

        private void btnAdvancedMatterSearch_Click(object sender, RoutedEventArgs e)
        {
            KHData oKH = null;
            string sHandler = string.Empty;
            try
            {
                sHandler = LogonHandler.sHandler;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }

            // Advanced search needs a logged-on handler code. Without one, the click does nothing.
            if (string.IsNullOrEmpty(sHandler))
                return;
            try
            {
                oKH = new KHData();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }

            if (oKH is null)
                return;
            MatSearch oMS = null;
            try
            {
                oMS = new MatSearch();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }

            if (oMS is null)
            {
                try
                {
                    if (oKH is not null)
                    {
                        try
                        {
                            oKH.Dispose();
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                        }
                    }

                    oKH = null;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
            }
            else
            {
                bool bCancel = false;
                MatterListEntry SelectedMatter = null;
                var aChoices = new List<MatterSearchChoice>();
                var oMatterChoice = new MatterSearchChoice();
                oMatterChoice.ButtonOption = "Select";
                oMatterChoice.DefaultOption = true;
                aChoices.Add(oMatterChoice);
                XmlDocument oXml = null;
                // The search dialog reports its outcome through the ref arguments. bCancel says
                // whether the user backed out, and SelectedMatter holds the chosen entry
                // otherwise. One "Select" button is offered as the default choice.
                oMS.AdvancedMatterSearchForFramework(Window.GetWindow(this), IntPtr.Zero, sHandler, "Select " + KHWPFMatSearch.Globals.CaseLabel, "Select " + KHWPFMatSearch.Globals.CaseLabel, ref bCancel, ref aChoices, ref SelectedMatter, false, false, false, false, string.Empty, ref oXml);
                oMS = null;
                try
                {
                    oKH.Dispose();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }

                if (!bCancel)
                {
                    // The outcome mirrors a recent-case double-click: store the case, enable and
                    // switch to the Documents tab with an empty search.
                    this.msSelectedMatter = SelectedMatter.Matter;
                    this.msSelectedDescription = SelectedMatter.Description;
                    this.msSelectedClientName = SelectedMatter.Name;
                    this.tbSelectedCase.Text = SelectedMatter.Matter;
                    this.tbSelectedCaseDescription.Text = this.msSelectedClientName.Trim() + " / " + this.msSelectedDescription.Trim();
                    SelectedMatter = null;
                    this.tiDocuments.IsEnabled = true;
                    this.tbSearch.Text = string.Empty;
                    this.tabMain.SelectedItem = this.tiDocuments;
                }
            }
        }

        private void tabMain_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            TabControl oTC = null;
            try
            {
                // SelectionChanged is a bubbling routed event, so selection changes in the list
                // views inside the tabs also arrive here. Only events whose OriginalSource is a
                // TabControl are handled.
                oTC = e.OriginalSource as TabControl;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }

            if (oTC is null)
                return;
            // Returning to the Cases tab clears the chosen case and disables Documents, so a new
            // case must be picked before documents are listed again.
            if (this.tabMain.SelectedItem == this.tiCases)
            {
                this.tiDocuments.IsEnabled = false;
                this.lvRecentCases.UnselectAll();
                this.msSelectedMatter = string.Empty;
                this.msSelectedDescription = string.Empty;
                this.msSelectedClientName = string.Empty;
                this.tbSelectedCase.Text = string.Empty;
                this.tbSelectedCaseDescription.Text = string.Empty;
            }
            else
            {
                this.tbSearch.Text = string.Empty;
                this.PrepareDocumentsTab();
            }
        }

        /// <summary>
        /// Resets the Documents tab for the current case. Any pending folder reload is cancelled
        /// first so that two reloads cannot overlap.
        /// </summary>
        private void PrepareDocumentsTab()
        {
            if (this.dtReloadDocFolder is not null)
            {
                this.dtReloadDocFolder.Tick -= this.dtReloadDocFolder_Tick;
                try
                {
                    this.dtReloadDocFolder.Stop();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }

                try
                {
                    this.dtReloadDocFolder.IsEnabled = false;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }

                this.dtReloadDocFolder = null;
            }

            // With folders in use, the tree is keyed to the selected case and cleared. Listing
            // then waits for the tree reload in dtReloadDocFolder_Tick. Without folders, the pane
            // is hidden and the listing timer starts directly.
            if (DocumentSelector.UseDocFolders)
            {
                this.gdfControl.Visibility = Visibility.Visible;
                this.dfControl.SelectionOnlyMode = true;
                this.dfControl.IncludeAllNode = true;
                this.dfControl.DefaultRootName = DocumentSelector.DocFolderDefaultRootName;
                this.dfControl.MaintenanceMode = KHDocFolderTree.DocFolderMaintenanceMode.DropOnly;
                this.dfControl.FolderID = 0;
                this.dfControl.KeyValue = this.msSelectedMatter;
                this.dfControl.FileSharingEnabled = false;
                this.dfControl.Clear();
                // When pinned, the pane is open and the hover strip hidden. When unpinned, only
                // the strip shows until the mouse enters it.
                if (this.mbDocFoldersPinned)
                {
                    dfControlShow.Visibility = System.Windows.Visibility.Collapsed;
                    this.gdfControlHeader.Visibility = Visibility.Visible;
                    this.dfControl.Visibility = Visibility.Visible;
                }
                else
                {
                    this.dfControlShow.Visibility = Visibility.Visible;
                    this.gdfControlHeader.Visibility = System.Windows.Visibility.Collapsed;
                    this.dfControl.Visibility = System.Windows.Visibility.Collapsed;
                }

                if (this.mbDocFoldersPinned)
                {
                    this.imgUnPinned.Visibility = System.Windows.Visibility.Collapsed;
                    this.imgPinned.Visibility = Visibility.Visible;
                }
                else
                {
                    this.imgPinned.Visibility = System.Windows.Visibility.Collapsed;
                    this.imgUnPinned.Visibility = Visibility.Visible;
                }

                // The reload runs at ApplicationIdle, about 100 ms later, so the tab can render
                // before the tree is filled. Attaching Tick after Start is fine because ticks are
                // dispatched on this same thread later.
                this.dtReloadDocFolder = new DispatcherTimer(DispatcherPriority.ApplicationIdle);
                this.dtReloadDocFolder.Interval = TimeSpan.FromMilliseconds(100d);
                this.dtReloadDocFolder.IsEnabled = true;
                this.dtReloadDocFolder.Start();
                this.dtReloadDocFolder.Tick += this.dtReloadDocFolder_Tick;
            }
            else
            {
                this.gdfControl.Visibility = System.Windows.Visibility.Collapsed;
                this.StartListDocumentsTimer(100);
            }

            // A pinned preview is shown straight away, with the column widths restored from the
            // registry. The defaults 2 and 5 are star weights, giving the preview 2/7 and the list
            // 5/7 of the shared width.
            if (this.pvPreview.Pinned)
            {
                this.gPreviewShow.Visibility = System.Windows.Visibility.Collapsed;
                this.gPreview.Visibility = Visibility.Visible;
                this.tSizePreview.Visibility = Visibility.Visible;
                var oSK = this.GetDSW();
                string sPrevCol = Conversions.ToString(oSK.GetValue("MainPreviewWidth", "2"));
                int nPrevCol = 2;
                try
                {
                    nPrevCol = Conversions.ToInteger(sPrevCol);
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }

                this.gcMainPreview.Width = new GridLength(nPrevCol, GridUnitType.Star);
                sPrevCol = Conversions.ToString(oSK.GetValue("MainListWidth", "5"));
                nPrevCol = 5;
                try
                {
                    nPrevCol = Conversions.ToInteger(sPrevCol);
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }

                this.gcMainList.Width = new GridLength(nPrevCol, GridUnitType.Star);
                oSK.Close();
            }
        }

        /// <summary>
        /// Detaches and stops the listing timer and drops it, so a stopped timer can never fire a
        /// stale listing.
        /// </summary>
        private void StopListDocumentsTimer()
        {
            if (this.dtSearchDocuments is not null)
            {
                this.dtSearchDocuments.Tick -= this.dtSearchDocuments_Tick;
                try
                {
                    this.dtSearchDocuments.IsEnabled = false;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }

                try
                {
                    this.dtSearchDocuments.Stop();
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }

                this.dtSearchDocuments = null;
            }
        }

        /// <summary>
        /// Restarting on every call makes this a debounce. Only the last request within the
        /// interval produces a listing.
        /// </summary>
        private void StartListDocumentsTimer(int nMilliseconds)
        {
            this.StopListDocumentsTimer();
            this.dtSearchDocuments = new DispatcherTimer(DispatcherPriority.ApplicationIdle);
            this.dtSearchDocuments.Interval = TimeSpan.FromMilliseconds(nMilliseconds);
            this.dtSearchDocuments.Start();
            this.dtSearchDocuments.Tick += this.dtSearchDocuments_Tick;
        }

        /// <summary>
        /// Supplies the folder tree's data when dfControl asks for it, querying by the selected
        /// case code. If KHData cannot be created, the folder pane is hidden and oDS is left as it
        /// was. Errors from the query propagate to dfControl after KHData is disposed.
        /// </summary>
        private void dfControl_GetTreeView(KHDocFolderTree.DocFolderMaintenanceMode MaintenanceMode, string sKey, int iFolderID, ref System.Data.DataSet oDS)
        {
            KHData oKH = null;
            try
            {
                oKH = new KHData();
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }

            if (oKH is null)
            {
                this.gdfControl.Visibility = System.Windows.Visibility.Collapsed;
                return;
            }
            var oPMatter = new OleDbParameter("@matter", OleDbType.VarChar, 20);
            oPMatter.Value = this.msSelectedMatter;
            var oParams = new[] { oPMatter };
            try
            {
                oDS = oKH.FillDataSetWithoutTransaction("[dbo].[ky_NETSPGetMatterDocFolderTree]", oParams, true);
            }
            finally
            {
                oKH.Dispose();
            }
        }

        /// <summary>
        /// One-shot: the timer is torn down before the work, so the reload happens once per
        /// PrepareDocumentsTab call.
        /// </summary>
        private void dtReloadDocFolder_Tick(object sender, EventArgs e)
        {
            if (this.dtReloadDocFolder is not null)
            {
                this.dtReloadDocFolder.Tick -= this.dtReloadDocFolder_Tick;
                this.dtReloadDocFolder.Stop();
                this.dtReloadDocFolder.IsEnabled = false;
                this.dtReloadDocFolder = null;
            }

            this.dfControl.ReloadTreeview();
            // The handler is detached while folder 0 is selected programmatically, so that
            // selection does not start a listing of its own. Detaching before reattaching also
            // keeps it subscribed only once across repeated reloads.
            this.dfControl.SelectedFolderChanged -= this.dfControl_SelectedFolderChanged;
            this.dfControl.SelectFolderId(0);
            this.StartListDocumentsTimer(100);
            this.dfControl.SelectedFolderChanged += dfControl_SelectedFolderChanged;
        }

        private void dfControl_SelectedFolderChanged(int FolderID, string FolderName, string FolderPath)
        {
            this.StartListDocumentsTimer(100);
        }

        /// <summary>
        /// Fetches the documents of the chosen case for the given folder and listing mode, filtered
        /// by the search box text, and binds them to the list.
        /// </summary>
        private void ListDocuments(int nFolderID, DSDocumentListItem.ListDocumentType nListDocumentType)
        {
            BusyOrNot.SetBusy();
            var oMatter = new MatterItem();
            oMatter.Code = this.msSelectedMatter;
            oMatter.Name = this.msSelectedClientName;
            oMatter.Description = this.msSelectedDescription;
            var oDocuments = DSDocumentListItem.GetDocumentList(oMatter, nFolderID, nListDocumentType, this.tbSearch.Text);
            // The preview handler is detached while the item source is replaced, so the selection
            // reset caused by rebinding does not start a preview.
            this.lvDocuments.SelectionChanged -= this.lvDocuments_SelectionChanged;
            this.lvDocuments.ItemsSource = oDocuments;
            var oDispatcher = Window.GetWindow(this).Dispatcher;
            // A synchronous Invoke at Render priority lets pending dispatcher work at that
            // priority and above run first. Selection changes raised while binding the new items
            // therefore happen before the handler is reattached.
            oDispatcher.Invoke(() => SharedGlobals.DummySub(), DispatcherPriority.Render);
            this.lvDocuments.SelectionChanged += this.lvDocuments_SelectionChanged;
            this.pvPreview.Clear();
        }

        private void lvDocuments_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Selection is ignored while the preview is hidden. gPreviewShow_MouseEnter previews
            // the current selection when it is shown again.
            if (this.gPreview.Visibility == Visibility.Collapsed)
                return;
            if (this.lvDocuments is null)
                this.pvPreview.Clear();
            else
            {
                if (this.lvDocuments.SelectedItems is null)
                    this.pvPreview.Clear();
                else
                {
                    // Only a single selected document is previewed. No selection or multiple
                    // selections clear the preview.
                    if (this.lvDocuments.SelectedItems.Count != 1)
                        this.pvPreview.Clear();
                    else
                    {
                        DSDocumentListItem oDS = null;
                        try
                        {
                            oDS = (DSDocumentListItem)this.lvDocuments.SelectedItem;
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                        }

                        if (oDS is null)
                            this.pvPreview.Clear();
                        else
                        {
                            this.pvPreview.PreviewFile(oDS.DocumentName, oDS.FilePath, oDS.DocumentType, oDS.RowIMDocID, oDS.TrackReference);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Resizes the list and preview columns to follow the splitter, using pixel widths as star
        /// weights so the ratio holds when the window resizes. For a 1000-wide grid with the list
        /// at X 20 and the mouse at 600, the list weight is 579 and the preview weight 401.
        /// </summary>
        private void tSizePreview_DragDelta(object sender, System.Windows.Controls.Primitives.DragDeltaEventArgs e)
        {
            var oPoint = Mouse.GetPosition(this.gDocInfoData);
            var oRelTo = this.lvDocuments.TranslatePoint(new Point(0d, 0d), this.gDocInfoData);
            int nNewListPercent, nPreviewPercent;
            int nPosInt = (int)Math.Round(oPoint.X);
            // The list keeps at least 300 pixels from its left edge: mouse X 200 with the list at
            // 20 is moved to 320.
            if ((nPosInt - oRelTo.X) < 300d)
                nPosInt = (int)Math.Round(300d + oRelTo.X);
            // The preview keeps at least 120 pixels. In a 1000-wide grid, mouse X 950 is moved to
            // 881, giving a preview weight of exactly 120.
            if ((this.gDocInfoData.ActualWidth - nPosInt + 1d) < 120d)
                nPosInt = (int)Math.Round(this.gDocInfoData.ActualWidth - 119d);
            nNewListPercent = (int)Math.Round((nPosInt - oRelTo.X - 1d));
            this.gcMainList.Width = new GridLength(nNewListPercent, GridUnitType.Star);
            this.gcMainPreview.Width = new GridLength(this.gDocInfoData.ActualWidth - nPosInt + 1d, GridUnitType.Star);
            // The new weights are saved on every drag step. PrepareDocumentsTab and
            // gPreviewShow_MouseEnter read them back.
            var oSK = this.GetDSW();
            oSK.SetValue("MainListWidth", nNewListPercent.ToString());
            oSK.SetValue("MainPreviewWidth", (this.gDocInfoData.ActualWidth - nPosInt + 1d).ToString());
            oSK.Close();
        }

        private void lvDocuments_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DSDocumentListItem oDoc = null;
            if (e.OriginalSource is not null)
            {
                if (e.OriginalSource.GetType().GetProperty("DataContext") is not null)
                {
                    try
                    {
                        // As in the recent-case list, the clicked element's DataContext identifies
                        // the row. Clicks outside a document row are ignored.
                        oDoc = NewLateBinding.LateGet(e.OriginalSource, null, "DataContext", new object[0], null, null, null) as DSDocumentListItem;
                    }
                    catch (Exception ex)
                    {
                        ProjectData.SetProjectError(ex);
                        ProjectData.ClearProjectError();
                    }
                }
            }

            if (oDoc is not null)
            {
                this.SelectedDocument = oDoc;
                Window.GetWindow(this).DialogResult = true;
                Window.GetWindow(this).Close();
            }
        }

        private void tbSearch_TextChanged(object sender, TextChangedEventArgs e)
        {
            // Search text only matters on the Documents tab. Clearing the box while on the Cases
            // tab therefore starts nothing.
            if (this.tabMain.SelectedItem != this.tiDocuments)
                return;
            // A 500 ms debounce means typing "abc" quickly restarts the timer three times and
            // lists once, 500 ms after the last key.
            this.StartListDocumentsTimer(500);
        }

        private void dtSearchDocuments_Tick(object sender, EventArgs e)
        {
            // Stopped first so the tick acts only once per request.
            this.StopListDocumentsTimer();
            int nFolderID = 0;
            // Folder 0 is used when folders are off, when no folder is selected, or when reading
            // the selection fails.
            if (DocumentSelector.UseDocFolders)
            {
                try
                {
                    if (this.dfControl.SelectedFolder is not null)
                        nFolderID = dfControl.SelectedFolder.id;
                }
                catch (Exception ex)
                {
                    ProjectData.SetProjectError(ex);
                    ProjectData.ClearProjectError();
                }
            }

            this.ListDocuments(nFolderID, this.DoListDocumentType);
        }

        private void dfControlShow_MouseEnter(object sender, MouseEventArgs e)
        {
            // Hovering the collapsed strip opens the folder pane. gdfControl_MouseLeave closes it
            // again unless it is pinned.
            this.dfControlShow.Visibility = System.Windows.Visibility.Collapsed;
            this.gdfControlHeader.Visibility = Visibility.Visible;
            this.dfControl.Visibility = Visibility.Visible;
        }

        private void gdfControl_MouseLeave(object sender, MouseEventArgs e)
        {
            if (!this.mbDocFoldersPinned)
            {
                this.gdfControlHeader.Visibility = System.Windows.Visibility.Collapsed;
                this.dfControl.Visibility = System.Windows.Visibility.Collapsed;
                this.dfControlShow.Visibility = Visibility.Visible;
            }
        }

        private void ToggleDocFolderPin(object sender, MouseButtonEventArgs e)
        {
            // Flipping the pin swaps only the pin images. An unpinned pane still closes on the
            // next mouse leave. The flag is saved as "True"/"False" for the next activation.
            this.mbDocFoldersPinned = !this.mbDocFoldersPinned;
            if (this.mbDocFoldersPinned)
            {
                this.imgUnPinned.Visibility = System.Windows.Visibility.Collapsed;
                this.imgPinned.Visibility = Visibility.Visible;
            }
            else
            {
                this.imgPinned.Visibility = System.Windows.Visibility.Collapsed;
                this.imgUnPinned.Visibility = Visibility.Visible;
            }

            Microsoft.Win32.RegistryKey oSK = this.GetDSW();
            oSK.SetValue("DocFoldersPinned", this.mbDocFoldersPinned.ToString(), Microsoft.Win32.RegistryValueKind.String);
            oSK.Close();
        }

        /// <summary>
        /// Hovering the strip reopens the preview with the saved column weights, falling back to 2
        /// and 5. It then previews the current selection, because selection changes were ignored
        /// while the preview was hidden.
        /// </summary>
        private void gPreviewShow_MouseEnter(object sender, MouseEventArgs e)
        {
            this.gPreviewShow.Visibility = System.Windows.Visibility.Collapsed;
            this.gPreview.Visibility = Visibility.Visible;
            this.tSizePreview.Visibility = Visibility.Visible;
            Microsoft.Win32.RegistryKey oSK = this.GetDSW();
            string sPrevCol = Conversions.ToString(oSK.GetValue("MainPreviewWidth", "2"));
            int nPrevCol = 2;
            try
            {
                nPrevCol = Conversions.ToInteger(sPrevCol);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }

            this.gcMainPreview.Width = new GridLength(nPrevCol, GridUnitType.Star);
            sPrevCol = Conversions.ToString(oSK.GetValue("MainListWidth", "5"));
            nPrevCol = 5;
            try
            {
                nPrevCol = Conversions.ToInteger(sPrevCol);
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
            }

            this.gcMainList.Width = new GridLength(nPrevCol, GridUnitType.Star);
            oSK.Close();
            if (this.lvDocuments is null)
                this.pvPreview.Clear();
            else
            {
                if (this.lvDocuments.SelectedItems is null)
                    this.pvPreview.Clear();
                else
                {
                    if (this.lvDocuments.SelectedItems.Count != 1)
                        this.pvPreview.Clear();
                    else
                    {
                        DSDocumentListItem oDS = null;
                        try
                        {
                            oDS = (DSDocumentListItem)this.lvDocuments.SelectedItem;
                        }
                        catch (Exception ex)
                        {
                            ProjectData.SetProjectError(ex);
                            ProjectData.ClearProjectError();
                        }

                        if (oDS is null)
                            this.pvPreview.Clear();
                        else
                        {
                            this.pvPreview.PreviewFile(oDS.DocumentName, oDS.FilePath, oDS.DocumentType, oDS.RowIMDocID, oDS.TrackReference);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The pinned state is saved immediately so that the next activation restores it.
        /// </summary>
        private void pvPreview_PinThis()
        {
            this.pvPreview.Pinned = true;
            Microsoft.Win32.RegistryKey oSK = this.GetDSW();
            oSK.SetValue("PreviewPinned", this.pvPreview.Pinned.ToString(), Microsoft.Win32.RegistryValueKind.String);
            oSK.Close();
        }

        private void pvPreview_UnpinThis()
        {
            this.pvPreview.Pinned = false;
            Microsoft.Win32.RegistryKey oSK = this.GetDSW();
            oSK.SetValue("PreviewPinned", this.pvPreview.Pinned.ToString(), Microsoft.Win32.RegistryValueKind.String);
            oSK.Close();
        }

        /// <summary>
        /// Collapses the preview back to its strip unless it is pinned. The preview column is set
        /// to Auto so it sizes to its content instead of keeping its star share.
        /// </summary>
        private void HidePreviewIfNotPinned()
        {
            if (this.gPreview.Visibility == Visibility.Visible)
            {
                if (!this.pvPreview.Pinned)
                {
                    this.gPreview.Visibility = System.Windows.Visibility.Collapsed;
                    this.tSizePreview.Visibility = System.Windows.Visibility.Collapsed;
                    this.gPreviewShow.Visibility = Visibility.Visible;
                    this.gcMainPreview.Width = GridLength.Auto;
                }
            }
        }

        /// <summary>
        /// Moving into the document list, the splitter or the case details hides an unpinned
        /// preview. All three handlers share HidePreviewIfNotPinned.
        /// </summary>
        private void lvDocuments_MouseEnter(object sender, MouseEventArgs e)
        {
            HidePreviewIfNotPinned();
        }

        private void tSizePreview_MouseEnter(object sender, MouseEventArgs e)
        {
            HidePreviewIfNotPinned();
        }

        private void gMatterDetails_MouseEnter(object sender, MouseEventArgs e)
        {
            HidePreviewIfNotPinned();
        }
    }
}
