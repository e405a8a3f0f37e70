using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Xaml;

namespace DaldaNo
{
    internal partial class DocumentSelectorWindow : Window
    {
        #region "GetWindowLong/SetWindowLong API and associated variables"

        [DllImport("user32.dll", CharSet = CharSet.Ansi)]
        private static extern int GetWindowLong(int prmlngWindowHandle, int prmlngIndex);

        [DllImport("user32.dll", CharSet = CharSet.Ansi)]
        private static extern int SetWindowLong(int hWnd, int nIndex, int dwNewLong);

        private const int WS_MAXIMIZEBOX = 0x10000;
        private const int WS_MINIMIZEBOX = 0x20000;
        private const int WS_SYSMENU = 0x80000;
        private const Int32 GWL_Style = -16;

        #endregion

        private bool _contentLoaded;

        /// <summary>
        /// Contains properly generated <see cref="tabMain"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.TabControl _tabMain;

        internal virtual System.Windows.Controls.TabControl tabMain
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _tabMain;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.Windows.Controls.SelectionChangedEventHandler eventHandler = this.tabMain_SelectionChanged;
                if (_tabMain is not null)
                {
                    _tabMain.SelectionChanged -= eventHandler;
                }

                _tabMain = value;
                if (_tabMain is not null)
                {
                    _tabMain.SelectionChanged += eventHandler;
                }
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="tiCases"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.TabItem _tiCases;

        internal virtual System.Windows.Controls.TabItem tiCases
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _tiCases;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _tiCases = value;
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="gCasesHeaders"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.Grid _gCasesHeaders;

        internal virtual System.Windows.Controls.Grid gCasesHeaders
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _gCasesHeaders;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _gCasesHeaders = value;
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="cCode"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.Grid _cCode;

        internal virtual System.Windows.Controls.Grid cCode
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _cCode;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _cCode = value;
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="tbCodeWidth"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.TextBlock _tbCodeWidth;

        internal virtual System.Windows.Controls.TextBlock tbCodeWidth
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _tbCodeWidth;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _tbCodeWidth = value;
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="cName"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.Grid _cName;

        internal virtual System.Windows.Controls.Grid cName
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _cName;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _cName = value;
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="cDescription"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.Grid _cDescription;

        internal virtual System.Windows.Controls.Grid cDescription
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _cDescription;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _cDescription = value;
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="lvRecentCases"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.ListView _lvRecentCases;

        internal virtual System.Windows.Controls.ListView lvRecentCases
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _lvRecentCases;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.Windows.Input.MouseButtonEventHandler eventHandler0 = lvRecentCases_MouseDoubleClick;
                System.Windows.Controls.SelectionChangedEventHandler eventHandler1 = lvRecentCases_SelectionChanged;
                if (_lvRecentCases is not null)
                {
                    _lvRecentCases.MouseDoubleClick -= eventHandler0;
                    _lvRecentCases.SelectionChanged -= eventHandler1;
                }

                _lvRecentCases = value;
                if (_lvRecentCases is not null)
                {
                    _lvRecentCases.MouseDoubleClick += eventHandler0;
                    _lvRecentCases.SelectionChanged += eventHandler1;
                }
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="gcCode"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.GridViewColumn _gcCode;

        internal virtual System.Windows.Controls.GridViewColumn gcCode
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _gcCode;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _gcCode = value;
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="gcName"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.GridViewColumn _gcName;

        internal virtual System.Windows.Controls.GridViewColumn gcName
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _gcName;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _gcName = value;
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="gcDescription"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.GridViewColumn _gcDescription;

        internal virtual System.Windows.Controls.GridViewColumn gcDescription
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _gcDescription;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _gcDescription = value;
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="btnAdvancedMatterSearch"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.Button _btnAdvancedMatterSearch;

        internal virtual System.Windows.Controls.Button btnAdvancedMatterSearch
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _btnAdvancedMatterSearch;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.Windows.RoutedEventHandler eventHandler = this.btnAdvancedMatterSearch_Click;
                if (_btnAdvancedMatterSearch is not null)
                {
                    _btnAdvancedMatterSearch.Click -= eventHandler;
                }

                _btnAdvancedMatterSearch = value;
                if (_btnAdvancedMatterSearch is not null)
                {
                    _btnAdvancedMatterSearch.Click += eventHandler;
                }
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="tiDocuments"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.TabItem _tiDocuments;

        internal virtual System.Windows.Controls.TabItem tiDocuments
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _tiDocuments;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _tiDocuments = value;
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="gMatterDetails"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.Grid _gMatterDetails;

        internal virtual System.Windows.Controls.Grid gMatterDetails
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _gMatterDetails;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.Windows.Input.MouseEventHandler eventHandler = this.gMatterDetails_MouseEnter;
                if (_gMatterDetails is not null)
                {
                    _gMatterDetails.MouseEnter -= eventHandler;
                }

                _gMatterDetails = value;
                if (_gMatterDetails is not null)
                {
                    _gMatterDetails.MouseEnter += eventHandler;
                }
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="tbSelectedCaseLabel"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.TextBlock _tbSelectedCaseLabel;

        internal virtual System.Windows.Controls.TextBlock tbSelectedCaseLabel
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _tbSelectedCaseLabel;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _tbSelectedCaseLabel = value;
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="tbSelectedCase"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.TextBlock _tbSelectedCase;

        internal virtual System.Windows.Controls.TextBlock tbSelectedCase
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _tbSelectedCase;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _tbSelectedCase = value;
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="tbSelectedCaseDescriptionLabel"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.TextBlock _tbSelectedCaseDescriptionLabel;

        internal virtual System.Windows.Controls.TextBlock tbSelectedCaseDescriptionLabel
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _tbSelectedCaseDescriptionLabel;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _tbSelectedCaseDescriptionLabel = value;
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="tbSelectedCaseDescription"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.TextBlock _tbSelectedCaseDescription;

        internal virtual System.Windows.Controls.TextBlock tbSelectedCaseDescription
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _tbSelectedCaseDescription;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _tbSelectedCaseDescription = value;
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="gDocInfoData"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.Grid _gDocInfoData;

        internal virtual System.Windows.Controls.Grid gDocInfoData
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _gDocInfoData;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _gDocInfoData = value;
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="gcMainList"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.ColumnDefinition _gcMainList;

        internal virtual System.Windows.Controls.ColumnDefinition gcMainList
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _gcMainList;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _gcMainList = value;
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="gcMainPreview"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.ColumnDefinition _gcMainPreview;

        internal virtual System.Windows.Controls.ColumnDefinition gcMainPreview
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _gcMainPreview;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _gcMainPreview = value;
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="gdfControl"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.Grid _gdfControl;

        internal virtual System.Windows.Controls.Grid gdfControl
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _gdfControl;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.Windows.Input.MouseEventHandler eventHandler = this.gdfControl_MouseLeave;
                if (_gdfControl is not null)
                {
                    _gdfControl.MouseLeave -= eventHandler;
                }

                _gdfControl = value;
                if (_gdfControl is not null)
                {
                    _gdfControl.MouseLeave += eventHandler;
                }
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="gdfControlHeader"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.Grid _gdfControlHeader;

        internal virtual System.Windows.Controls.Grid gdfControlHeader
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _gdfControlHeader;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _gdfControlHeader = value;
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="imgPinned"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.Image _imgPinned;

        internal virtual System.Windows.Controls.Image imgPinned
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _imgPinned;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _imgPinned = value;
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="imgUnPinned"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.Image _imgUnPinned;

        internal virtual System.Windows.Controls.Image imgUnPinned
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _imgUnPinned;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _imgUnPinned = value;
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="dfControl"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private KHDocFolderTree.DocFolderControl _dfControl;

        internal virtual KHDocFolderTree.DocFolderControl dfControl
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _dfControl;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                KHDocFolderTree.DocFolderControl.GetTreeViewEventHandler eventHandler = this.dfControl_GetTreeView;
                if (_dfControl is not null)
                {
                    _dfControl.GetTreeView -= eventHandler;
                }

                _dfControl = value;
                if (_dfControl is not null)
                {
                    _dfControl.GetTreeView += eventHandler;
                }
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="dfControlShow"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.Grid _dfControlShow;

        internal virtual System.Windows.Controls.Grid dfControlShow
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _dfControlShow;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.Windows.Input.MouseEventHandler eventHandler = this.dfControlShow_MouseEnter;
                if (_dfControlShow is not null)
                {
                    _dfControlShow.MouseEnter -= eventHandler;
                }

                _dfControlShow = value;
                if (_dfControlShow is not null)
                {
                    _dfControlShow.MouseEnter += eventHandler;
                }
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="gDocumentsHeaders"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.Grid _gDocumentsHeaders;

        internal virtual System.Windows.Controls.Grid gDocumentsHeaders
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _gDocumentsHeaders;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _gDocumentsHeaders = value;
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="cDDisplayType"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.Grid _cDDisplayType;

        internal virtual System.Windows.Controls.Grid cDDisplayType
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _cDDisplayType;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _cDDisplayType = value;
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="cDDiaryDate"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.Grid _cDDiaryDate;

        internal virtual System.Windows.Controls.Grid cDDiaryDate
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _cDDiaryDate;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _cDDiaryDate = value;
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="cDDocumentName"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.Grid _cDDocumentName;

        internal virtual System.Windows.Controls.Grid cDDocumentName
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _cDDocumentName;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _cDDocumentName = value;
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="cDDocumentDate"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.Grid _cDDocumentDate;

        internal virtual System.Windows.Controls.Grid cDDocumentDate
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _cDDocumentDate;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _cDDocumentDate = value;
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="gDocumentsSearch"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.Grid _gDocumentsSearch;

        internal virtual System.Windows.Controls.Grid gDocumentsSearch
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _gDocumentsSearch;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _gDocumentsSearch = value;
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="tbSearch"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.TextBox _tbSearch;

        internal virtual System.Windows.Controls.TextBox tbSearch
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _tbSearch;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.Windows.Controls.TextChangedEventHandler eventHandler = this.tbSearch_TextChanged;
                if (_tbSearch is not null)
                {
                    _tbSearch.TextChanged -= eventHandler;
                }

                _tbSearch = value;
                if (_tbSearch is not null)
                {
                    _tbSearch.TextChanged += eventHandler;
                }
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="lvDocuments"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.ListView _lvDocuments;

        internal virtual System.Windows.Controls.ListView lvDocuments
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _lvDocuments;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.Windows.Input.MouseButtonEventHandler eventHandler0 = this.lvDocuments_MouseDoubleClick;
                System.Windows.Input.MouseEventHandler eventHandler1 = this.lvDocuments_MouseEnter;
                if (_lvDocuments is not null)
                {
                    _lvDocuments.MouseDoubleClick -= eventHandler0;
                    _lvDocuments.MouseEnter -= eventHandler1;
                }

                _lvDocuments = value;
                if (_lvDocuments is not null)
                {
                    _lvDocuments.MouseDoubleClick += eventHandler0;
                    _lvDocuments.MouseEnter += eventHandler1;
                }
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="gcDDisplayType"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.GridViewColumn _gcDDisplayType;

        internal virtual System.Windows.Controls.GridViewColumn gcDDisplayType
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _gcDDisplayType;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _gcDDisplayType = value;
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="gcDDiaryDate"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.GridViewColumn _gcDDiaryDate;

        internal virtual System.Windows.Controls.GridViewColumn gcDDiaryDate
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _gcDDiaryDate;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _gcDDiaryDate = value;
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="gcDDocumentName"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.GridViewColumn _gcDDocumentName;

        internal virtual System.Windows.Controls.GridViewColumn gcDDocumentName
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _gcDDocumentName;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _gcDDocumentName = value;
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="gcDDocumentDate"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.GridViewColumn _gcDDocumentDate;

        internal virtual System.Windows.Controls.GridViewColumn gcDDocumentDate
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _gcDDocumentDate;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _gcDDocumentDate = value;
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="tSizePreview"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.Primitives.Thumb _tSizePreview;

        internal virtual System.Windows.Controls.Primitives.Thumb tSizePreview
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _tSizePreview;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.Windows.Controls.Primitives.DragDeltaEventHandler eventHandler0 = this.tSizePreview_DragDelta;
                System.Windows.Input.MouseEventHandler eventHandler1 = this.tSizePreview_MouseEnter;
                if (_tSizePreview is not null)
                {
                    _tSizePreview.DragDelta -= eventHandler0;
                    _tSizePreview.MouseEnter -= eventHandler1;
                }

                _tSizePreview = value;
                if (_tSizePreview is not null)
                {
                    _tSizePreview.DragDelta += eventHandler0;
                    _tSizePreview.MouseEnter += eventHandler1;
                }
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="gPreview"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.Grid _gPreview;

        internal virtual System.Windows.Controls.Grid gPreview
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _gPreview;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                _gPreview = value;
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="pvPreview"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private KHPreviewControl.PreviewControl _pvPreview;

        internal virtual KHPreviewControl.PreviewControl pvPreview
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _pvPreview;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                KHPreviewControl.PreviewControl.PinThisEventHandler eventHandler0 = this.pvPreview_PinThis;
                KHPreviewControl.PreviewControl.UnpinThisEventHandler eventHandler1 = this.pvPreview_UnpinThis;
                if (_pvPreview is not null)
                {
                    _pvPreview.PinThis -= eventHandler0;
                    _pvPreview.UnpinThis -= eventHandler1;
                }

                _pvPreview = value;
                if (_pvPreview is not null)
                {
                    _pvPreview.PinThis += eventHandler0;
                    _pvPreview.UnpinThis += eventHandler1;
                }
            }
        }

        /// <summary>
        /// Contains properly generated <see cref="gPreviewShow"/> control. <para>Do not directly use to manipulate control, rather use this property instead to avoid NullReferenceExceptions.</para>
        /// </summary>
        private System.Windows.Controls.Grid _gPreviewShow;

        internal virtual System.Windows.Controls.Grid gPreviewShow
        {
            [System.Diagnostics.DebuggerNonUserCode()]
            get
            {
                return _gPreviewShow;
            }
            [System.Diagnostics.DebuggerNonUserCode()]
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            set
            {
                System.Windows.Input.MouseEventHandler eventHandler = this.gPreviewShow_MouseEnter;
                if (_gPreviewShow is not null)
                {
                    _gPreviewShow.MouseEnter -= eventHandler;
                }

                _gPreviewShow = value;
                if (_gPreviewShow is not null)
                {
                    _gPreviewShow.MouseEnter += eventHandler;
                }
            }
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Never)]
        public void Connect(int connectionId, object target)
        {
            switch (connectionId)
            {
                case 1:
                    {
                        tabMain = (System.Windows.Controls.TabControl)target;
                        break;
                    }

                case 2:
                    {
                        tiCases = (System.Windows.Controls.TabItem)target;
                        break;
                    }

                case 3:
                    {
                        gCasesHeaders = (System.Windows.Controls.Grid)target;
                        break;
                    }

                case 4:
                    {
                        cCode = (System.Windows.Controls.Grid)target;
                        break;
                    }

                case 5:
                    {
                        tbCodeWidth = (System.Windows.Controls.TextBlock)target;
                        break;
                    }

                case 6:
                    {
                        cName = (System.Windows.Controls.Grid)target;
                        break;
                    }

                case 7:
                    {
                        cDescription = (System.Windows.Controls.Grid)target;
                        break;
                    }

                case 8:
                    {
                        lvRecentCases = (System.Windows.Controls.ListView)target;
                        break;
                    }

                case 9:
                    {
                        gcCode = (System.Windows.Controls.GridViewColumn)target;
                        break;
                    }

                case 10:
                    {
                        gcName = (System.Windows.Controls.GridViewColumn)target;
                        break;
                    }

                case 11:
                    {
                        gcDescription = (System.Windows.Controls.GridViewColumn)target;
                        break;
                    }

                case 12:
                    {
                        btnAdvancedMatterSearch = (System.Windows.Controls.Button)target;
                        break;
                    }

                case 13:
                    {
                        tiDocuments = (System.Windows.Controls.TabItem)target;
                        break;
                    }

                case 14:
                    {
                        gMatterDetails = (System.Windows.Controls.Grid)target;
                        break;
                    }

                case 15:
                    {
                        tbSelectedCaseLabel = (System.Windows.Controls.TextBlock)target;
                        break;
                    }

                case 16:
                    {
                        tbSelectedCase = (System.Windows.Controls.TextBlock)target;
                        break;
                    }

                case 17:
                    {
                        tbSelectedCaseDescriptionLabel = (System.Windows.Controls.TextBlock)target;
                        break;
                    }

                case 18:
                    {
                        tbSelectedCaseDescription = (System.Windows.Controls.TextBlock)target;
                        break;
                    }

                case 19:
                    {
                        gDocInfoData = (System.Windows.Controls.Grid)target;
                        break;
                    }

                case 20:
                    {
                        gcMainList = (System.Windows.Controls.ColumnDefinition)target;
                        break;
                    }

                case 21:
                    {
                        gcMainPreview = (System.Windows.Controls.ColumnDefinition)target;
                        break;
                    }

                case 22:
                    {
                        gdfControl = (System.Windows.Controls.Grid)target;
                        break;
                    }

                case 23:
                    {
                        gdfControlHeader = (System.Windows.Controls.Grid)target;
                        break;
                    }

                case 24:
                    {
                        imgPinned = (System.Windows.Controls.Image)target;
                        imgPinned.MouseLeftButtonUp += ToggleDocFolderPin;
                        break;
                    }

                case 25:
                    {
                        imgUnPinned = (System.Windows.Controls.Image)target;
                        imgUnPinned.MouseLeftButtonUp += ToggleDocFolderPin;
                        break;
                    }

                case 26:
                    {
                        dfControl = (KHDocFolderTree.DocFolderControl)target;
                        break;
                    }

                case 27:
                    {
                        dfControlShow = (System.Windows.Controls.Grid)target;
                        break;
                    }

                case 28:
                    {
                        gDocumentsHeaders = (System.Windows.Controls.Grid)target;
                        break;
                    }

                case 29:
                    {
                        cDDisplayType = (System.Windows.Controls.Grid)target;
                        break;
                    }

                case 30:
                    {
                        cDDiaryDate = (System.Windows.Controls.Grid)target;
                        break;
                    }

                case 31:
                    {
                        cDDocumentName = (System.Windows.Controls.Grid)target;
                        break;
                    }

                case 32:
                    {
                        cDDocumentDate = (System.Windows.Controls.Grid)target;
                        break;
                    }

                case 33:
                    {
                        gDocumentsSearch = (System.Windows.Controls.Grid)target;
                        break;
                    }

                case 34:
                    {
                        tbSearch = (System.Windows.Controls.TextBox)target;
                        break;
                    }

                case 35:
                    {
                        lvDocuments = (System.Windows.Controls.ListView)target;
                        break;
                    }

                case 36:
                    {
                        gcDDisplayType = (System.Windows.Controls.GridViewColumn)target;
                        break;
                    }

                case 37:
                    {
                        gcDDiaryDate = (System.Windows.Controls.GridViewColumn)target;
                        break;
                    }

                case 38:
                    {
                        gcDDocumentName = (System.Windows.Controls.GridViewColumn)target;
                        break;
                    }

                case 39:
                    {
                        gcDDocumentDate = (System.Windows.Controls.GridViewColumn)target;
                        break;
                    }

                case 40:
                    {
                        tSizePreview = (System.Windows.Controls.Primitives.Thumb)target;
                        break;
                    }

                case 41:
                    {
                        gPreview = (System.Windows.Controls.Grid)target;
                        break;
                    }

                case 42:
                    {
                        pvPreview = (KHPreviewControl.PreviewControl)target;
                        break;
                    }

                case 43:
                    {
                        gPreviewShow = (System.Windows.Controls.Grid)target;
                        break;
                    }

                default:
                    {
                        _contentLoaded = true;
                        break;
                    }
            }
        }

        [System.Diagnostics.DebuggerNonUserCode()]
        [System.CodeDom.Compiler.GeneratedCode("PresentationBuildTasks", "4.0.0.0")]
        public void InitializeComponent()
        {
            if (_contentLoaded)
                return;
            _contentLoaded = true;
            var resourceLocater = new Uri("/DaldaNo;component/src/documentselectorwindow.xaml", System.UriKind.Relative);
            System.Windows.Application.LoadComponent(this, resourceLocater);
        }
    }
}
