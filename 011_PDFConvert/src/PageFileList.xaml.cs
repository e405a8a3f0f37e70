/*
 * A WPF page that holds the list of files for one conversion format: the user adds, removes,
 * reorders, previews and configures them, and the checked items go to FileConvertChannel. The
 * constructor builds one converter for the format through ConvertFactory and binds the grid to
 * m_ConvertList. On each load the page reconciles that list with the shared
 * SystemInfos.Singleton.CurrentConverterFileList, so files carry over when the user switches
 * pages. Each added file goes into both m_ConvertList and m_FileNameList, and a background task
 * then reads its page count; that result decides whether the row stays and is cached in the shared
 * list, which is only touched under CurrentConverterListLock. StartConvert checks the chosen rows
 * and sends them, by format, to a batch run, a dialog or the channel's queue.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Win32;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Threading.Tasks;
using PDFConvert.Common;
using PDFConvert.Common.Enums;
using PDFConvert.Common.Models;
using PDFConvert.Helper;
using SolnoLiaTech.Utility.General;
using System.Windows.Forms;
using PDFConvert.Common.Converters;
using SolnoLiaTech.Utility.Qiniu;
using SolnoLiaTech.Utility.SoftUtility;
using PDFConvert.Common.Dialogs;
using PDFConvert.Dialog;
using System.Windows.Input;
using SolnoLiaTech.Dialogs;
using System.Text.RegularExpressions;

namespace PDFConvert
{
    /// <summary>
    /// PageFileList.xaml 的交互逻辑
    /// </summary>
    public partial class PageFileList : Page
    {
        /// <summary>
        /// Rows bound to the grid. Every add, remove or move raises ConvertList_CollectionChanged,
        /// which renumbers FileIndex for all rows.
        /// </summary>
        private ObservableCollection<ItemInfomation> m_ConvertList = new ObservableCollection<ItemInfomation>();
        private object m_LockObject = new object();
        /// <summary>
        /// Source paths of the rows in m_ConvertList, used to reject duplicate adds. Each path that
        /// adds or removes a row updates both lists, so they must stay in step.
        /// </summary>
        List<string> m_FileNameList = new List<string>();
        private Queue<ItemInfomation> m_Queue = new Queue<ItemInfomation>();
        /// <summary>
        /// Fixed for the life of the page; it selects the converter, the file filter and the
        /// StartConvert branch.
        /// </summary>
        ConvertFormat m_ConvertFormat;
        /// <summary>
        /// Created once from the format; every item this page adds or adopts gets this instance as
        /// its Converter.
        /// </summary>
        PDFConvert.Common.AbstractConvert m_Convert;

        public PageFileList(ConvertFormat format)
        {
            InitializeComponent();
            m_ConvertFormat = format;
            // The converter supplies the extension checks, the open-dialog filter, page counting
            // and page-list setup used throughout the page.
            m_Convert = ConvertFactory.CreateConvert(format);
            dataFileList.ItemsSource = m_ConvertList;
            // Unloaded only detaches EndConverted, which Loaded attaches again on every load, so
            // switching pages back and forth does not stack that handler.
            this.Unloaded += PageFileList_Unloaded;
            // StartConverted is attached once here rather than in Loaded, so it is not tied to
            // Loaded/Unloaded.
            FileConvertChannel.Singleton.StartConverted += Singleton_StartConverted;
            // Subscribed before any row exists, so FileIndex is set from the very first add.
            m_ConvertList.CollectionChanged += ConvertList_CollectionChanged;
            this.Loaded += PageFileList_Loaded;
        }

        public int GetListCount()
        {
            return m_ConvertList.Count;
        }
        /// <summary>
        /// 页面初始化
        /// </summary>
        private void PageFileList_Loaded(object sender, RoutedEventArgs e)
        {            
            // The radio buttons mirror three shared flags, so each page shows the settings last
            // chosen on any page.
            if (SystemInfos.Singleton.IsOutNewDocument)
                OutNewDocument.IsChecked = true;
            else
                OutOldDocument.IsChecked = true;
            if (SystemInfos.Singleton.IsQuavaLiofEditMode)
                SpeedMode.IsChecked = true;
            else
                CompatibilityMode.IsChecked = true;

            if (SystemInfos.Singleton.IsAutomaticallyPaginate)
                AutomaticallyPaginate.IsChecked = true;
            else
                PaginationByWorkbook.IsChecked = true;

            // Re-enabled on each load, because Singleton_StartConverted may have disabled it
            // during an earlier run.
            SettingPanel.IsEnabled = true;
            FileConvertChannel.Singleton.EndConverted += Singleton_EndConverted;
           
            List<ItemInfomation> convertFileList;
            // 取当前转换项列表数据快照，待算法处理后，通过 m_ConvertList 删除当前页面中已删除的项、待转换
            lock (SystemInfos.Singleton.CurrentConverterListLock)
            {
                // Select(x => x).ToList() copies the references into a new list, so the loops
                // below run outside the lock. The items are still the same shared objects, so the
                // resets further down change the shared entries too.
                convertFileList = SystemInfos.Singleton.CurrentConverterFileList.Select(x => x).ToList();
            }
            // 如果当前页面中的文件存在备用库 CurrentConverterFileList 中没有，则从当前页面移除
            for (int i = m_ConvertList.Count - 1; i >= 0; i--)
            {
                // When the shared list is empty the whole page is cleared in one step instead of
                // row by row.
                if (convertFileList == null || convertFileList.Count == 0)
                {
                    m_ConvertList.Clear();
                    m_FileNameList.Clear(); // 可以清空，只用于当前列表中文件是否已添加过
                    break; // 其实可以不Break，可以 continue 到下一次循环，ill效果一样
                }

                // An item stays only if some snapshot entry has the same source path. Non-matching
                // rows are dropped from both the grid and m_FileNameList so the two stay in step.
                if (!convertFileList.Any(
                    x => x.SourceFilePath == m_ConvertList[i].SourceFilePath))
                {
                    m_FileNameList.Remove(m_ConvertList[i].SourceFilePath);
                    m_ConvertList.RemoveAt(i);
                }
            }
            // 处理 convertFileList，如果 CurrentConverterFileList 中的文件相对当前页面多出的文件追加到当前页面中
            foreach (var item in convertFileList)
            {
                string sourceFilePath = item.SourceFilePath;
                string ext = Path.GetExtension(sourceFilePath);
                string fileName = Path.GetFileName(sourceFilePath);

                // Shared entries whose extension this page's format rejects are skipped here but
                // stay in the shared list for the pages that accept them.
                if (m_Convert.CheckFileExt(ext, m_ConvertFormat) == false)
                {
                    continue;
                }

                // Every accepted entry is reset to a fresh pending, checked, full-range state
                // before the duplicate check, so rows already on the page are reset as well.
                item.Converter = m_Convert;
                item.Status = StatusType.Convert;
                item.PersentValue = 0;
                item.PersentPercentStr = "0%";
                item.ItemIsChecked = true;
                item.PageRangeSave = "全部";
                item.PageRangeSaveShow = "全部";//将要保存的页码
                item.Error = null;
                // Only paths not yet on the page become new rows and get their page count read
                // again.
                if (!m_FileNameList.Contains(sourceFilePath))
                {
                    m_ConvertList.Add(item);
                    m_FileNameList.Add(item.SourceFilePath);
                    // The page count is read off the UI thread; LoadDocumentPages goes back
                    // through the Dispatcher for anything that touches the grid or shows a dialog.
                    Task.Factory.StartNew(() =>
                    {
                        LoadDocumentPages(item);
                    });
                }
            }
            // Runs after reconciliation so the select-all box and column widths match the final
            // row set.
            InitUI();
        }
        /// <summary>
        /// 页面卸载
        /// </summary>
        private void PageFileList_Unloaded(object sender, RoutedEventArgs e)
        {
            // Pairs with the subscription in PageFileList_Loaded.
            FileConvertChannel.Singleton.EndConverted -= Singleton_EndConverted;
        }

        private void InitUI()
        {
            FileCheckedChanged();  //初始化列表全选项的选中状态，防止反复切换界面，全选的反复更改
            FileNameWidthChanged(); // 如果隐藏列发生变化，更改文件名列的宽度
            // The split page starts in custom-range mode (entry 1) and applies that mode to the
            // rows at once.
            if (m_ConvertFormat == ConvertFormat.PdfSplit)
            {
                PdfSplitMode.SelectedIndex = 1;
                PdfSplitMode_Changed();
            }
        }

        private void BtnBrowser_Click(object sender, RoutedEventArgs e)
        {
            // 浏览导出文件夹
            string output = SelectFolder();
            if (output != null)
            {
                string err = "";
                // Rejects a folder the program cannot write to before storing it, and shows the
                // reason returned in err.
                if (!FileConvertChannel.IsDirHaveRight(output, ref err))
                {
                    PDFConvert.FileConvertChannel.ShowMessage(err, false);
                    return;
                }
                // The output goes into a subfolder named after the software, for example choosing
                // D:\Out gives D:\Out\ plus the software name.
                SystemInfos.Singleton.OutputDir = Path.Combine(output, SoftUtility.SoftInfo.SoftName);
                // 防止GetOutputDir计算有异常
                SystemInfos.Singleton.OnPropertyChanged("OutputDir");
            }
        }

        /// <summary>
        /// Returns null when the dialog is cancelled; every caller checks for null before going on.
        /// </summary>
        public string SelectFolder()
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                return dlg.SelectedPath;
            }
            return null;
        }

        private void Singleton_StartConverted(object sender, EventArgs e)
        {
            // Marshals to the UI thread, so the handler works whichever thread raises the event.
            Dispatcher.Invoke(() =>
            {
                SettingPanel.IsEnabled = false;
            });
        }

        private void Singleton_EndConverted(object sender, EventArgs e)
        {
            Dispatcher.Invoke(() =>
            {
                SettingPanel.IsEnabled = true;
                // After a run ends, the select-all box is unchecked and the current-converter
                // display is refreshed through its property-changed notification.
                AllFileChecked.IsChecked = false;
                SystemInfos.Singleton.OnPropertyChanged("CurrentConverterShow");
            });
        }

        private void ConvertList_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // FileIndex is the 1-based position in the grid. It is recomputed over the whole list
            // on every change, so after a move or removal the numbers stay contiguous, for example
            // removing row 2 of 4 renumbers the old rows 3 and 4 to 2 and 3.
            for (int i = 0; i < m_ConvertList.Count; i++)
            {
                m_ConvertList[i].FileIndex = i + 1;
            }
        }

        /// <summary>
        /// 开始转换文件
        /// </summary>
        public void StartConvert(List<ItemInfomation> itemInfomations = null)
        {
            // A null argument means the whole page list; a list is passed only for a single-row
            // restart from the row's action button.
            if (m_ConvertList.Count <= 0)
            {
                PDFConvert.FileConvertChannel.ShowMessage("请先添加要转换的文件", false);
                return;
            }

            List<ItemInfomation> itemInfoList = new List<ItemInfomation>(); // 单个处理
            List<ItemInfomation> lstConvert;
            List<ItemInfomation> itemsStillReading = new List<ItemInfomation>();
            if (itemInfomations != null)
            {
                lstConvert = itemInfomations;
            }
            else
            {
                lstConvert = m_ConvertList.ToList();  // 批量处理
            }
            // Files deleted from disk since they were added are removed from the page and the
            // shared list before anything else. If none remain, the method stops after showing the
            // count.
            List<ItemInfomation> newlstConvert = lstConvert.Where(x => File.Exists(x.SourceFilePath)).ToList();
            int missingFileCount = lstConvert.Count - newlstConvert.Count;
            if (missingFileCount > 0)
            {
                RemoveItem(lstConvert.Except(newlstConvert).ToList());
                lstConvert = newlstConvert;
                FileConvertChannel.ShowMessage($"已为您过滤{missingFileCount}个不存在的文件", false);
                if (lstConvert.Count <= 0)
                {
                    return;
                }
            }
            for (int i = 0; i < lstConvert.Count; i++)
            {
                ItemInfomation itemInfo = lstConvert[i];
                // Rows that are pending or checked are examined, but only checked rows are queued;
                // a pending unchecked row is looked at only for the still-reading check. A single
                // row still showing "读取中" blocks the whole start, for example three checked rows
                // with one still reading run nothing.
                if (itemInfo.Status == StatusType.Convert || itemInfo.ItemIsChecked == true)
                {
                    if (itemInfo.TotalPagesStr == "读取中")
                    {
                        itemsStillReading.Add(itemInfo);
                    }
                    else
                    {
                        if (itemInfo.ItemIsChecked)
                        {
                            // Each queued row starts again from a pending state with zero
                            // progress, whatever its earlier status.
                            itemInfo.Status = StatusType.Convert;
                            itemInfo.PersentValue = 0;
                            itemInfoList.Add(itemInfo);
                        }
                    }
                }
            }

            if (itemsStillReading.Count > 0)
            {
                PDFConvert.FileConvertChannel.ShowMessage("当前文件页面正在读取中，请读取结束后再进行转换操作。", false);
                return;
            }

            if (itemInfoList.Count <= 0)
            {
                PDFConvert.FileConvertChannel.ShowMessage("当前没有已勾选文件可以进行操作!", false);
                return;
            }

            // Image and PDF merging take the whole checked set as one job, so they need at least two
            // files.
            if (m_ConvertFormat == ConvertFormat.Img2Pdf || m_ConvertFormat == ConvertFormat.PdfMergeToPdf || (m_ConvertFormat == ConvertFormat.Common2Png && SystemInfos.Singleton.IsCombineImagesToPDF))
            {//图像转PDF是批量的
                if (itemInfoList.Count <= 1)
                {
                    PDFConvert.FileConvertChannel.ShowMessage(string.Format("请添加两个及以上文件进行合并"), false);
                    return;
                }
                else
                {
                    // RunForList takes the whole checked set in one call, rather than file by file
                    // through AddConvert.
                    FileConvertChannel.Singleton.RunForList(itemInfoList.ToArray());
                }
            }
            else if (m_ConvertFormat == ConvertFormat.PasswordInfo)
            {
                // The password dialog opens only for the first row; its OwnPassword is then copied
                // to every other checked row. If the dialog returns false, nothing runs.
                WinPassword pass;
                pass = new WinPassword(itemInfoList[0].Converter, itemInfoList[0], true);
                if (pass.ShowDialog() == false)
                {
                    return;
                }
                else
                {
                    List<ItemInfomation> itemInfos = new List<ItemInfomation>();
                    if (itemInfoList.Count > 1)
                    {
                        // The Select lambda writes to each item as a side effect, and ToList
                        // forces it to run for all of them.
                        itemInfos = itemInfoList.Select(x => { x.OwnPassword = itemInfoList[0].OwnPassword; return x; }).ToList();
                    }
                    else if (itemInfoList.Count == 1)
                    {
                        itemInfos.Add(itemInfoList[0]);
                    }
                    var itemsWithoutPassword = itemInfos.Where(x => string.IsNullOrWhiteSpace(x.OwnPassword)).ToList();
                    // Rows whose password is still blank or whitespace are marked Error and left
                    // out of the run. If every row is blank, RunForList receives an empty array.
                    if (itemInfos.Count <= 0 || itemsWithoutPassword.Any())
                    {
                        itemInfos = itemInfos.Except(itemsWithoutPassword).ToList();
                        foreach (var item in itemsWithoutPassword)
                        {
                            item.Status = StatusType.Error;
                        }
                    }
                    FileConvertChannel.Singleton.RunForList(itemInfos.ToArray());
                }
            }
            else if (m_ConvertFormat == ConvertFormat.ExtractImage2Pdf)
            {
                FileConvertChannel.Singleton.RunForList(itemInfoList.ToArray());
            }
            else if (m_ConvertFormat == ConvertFormat.WatermarkInfo)
            {
                // For watermarking the checked rows go to the stamp dialog; this method makes no
                // channel call for them.
                DlgPdfStamp dlgPdf = new DlgPdfStamp(itemInfoList.ToArray());
                dlgPdf.ShowDialog();
            }
            else
            {
                // All other formats queue the rows one by one through the channel's AddConvert.
                FileConvertChannel.Singleton.AddConvert(itemInfoList.ToArray());
            }
            // Refreshes bindings on CurrentConverterShow once the rows have been handed off.
            SystemInfos.Singleton.OnPropertyChanged("CurrentConverterShow");
        }
        /// <summary>
        /// 添加文件
        /// </summary>
        public void BtnAddFile_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog();
        }

        private void BtnOpenPath_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                // If the output folder does not exist it is created first, so Explorer always
                // opens on a real folder. Any failure, such as an invalid path, ends in the
                // "该目录不存在" message with the path.
                if (Directory.Exists(SystemInfos.Singleton.OutputDir))
                {
                    Process.Start("explorer.exe", SystemInfos.Singleton.OutputDir);
                }
                else
                {
                    if (!Directory.Exists(SystemInfos.Singleton.OutputDir))
                    {
                        Directory.CreateDirectory(SystemInfos.Singleton.OutputDir);
                    }
                    Process.Start("explorer.exe", SystemInfos.Singleton.OutputDir);
                }
            }
            catch (Exception)
            {
                PDFConvert.FileConvertChannel.ShowMessage("该目录不存在" + Environment.NewLine + SystemInfos.Singleton.OutputDir, false);
            }
        }

        private void OpenFileDialog()
        {
            // Adding files through the dialog is ignored while the channel reports a run in
            // progress.
            if (!FileConvertChannel.Singleton.IsFinished)
            {
                return;
            }
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog { Multiselect = true };
            // The filter string comes from the converter for this format, so the dialog offers
            // only extensions this page accepts.
            dlg.Filter = m_Convert.GetFileExt(m_ConvertFormat);
            if (dlg.ShowDialog() == true)
            {
                AddFiles(dlg.FileNames);
            }
        }

        /// <summary>
        /// Each path is checked for an accepted extension, then against m_FileNameList for
        /// duplicates, and accepted paths become new rows whose page count is read in the
        /// background. The message is chosen from the counts: three paths with one bad extension
        /// and one duplicate give "已为您过滤2个…". A single unsupported path goes to FaultGuider
        /// instead, and a single duplicate gets its own message.
        /// </summary>
        public void AddFiles(string[] filePaths)
        {
            List<string> noExtFileList = new List<string>();//没有匹配的
            List<string> contFileList = new List<string>();//已存在的
            foreach (string item in filePaths)
            {
                string ext = Path.GetExtension(item);
                if (m_Convert.CheckFileExt(ext, m_ConvertFormat) == false)
                {
                    noExtFileList.Add(item);
                    continue;
                }

                if (m_FileNameList.Contains(item))
                {
                    contFileList.Add(item);
                    continue;
                }
                // New rows start pending with the full range and this page's converter; page
                // count, size and page list are filled in later by LoadDocumentPages.
                ItemInfomation itemInfo = new ItemInfomation
                {
                    SourceFilePath = item,
                    Status = StatusType.Convert,
                    PageRangeSave = "全部",
                    Converter = m_Convert
                };
                m_ConvertList.Add(itemInfo);
                m_FileNameList.Add(itemInfo.SourceFilePath);
                Task.Factory.StartNew(() =>
                {
                    LoadDocumentPages(itemInfo);
                });
            }
            // An empty array, for example from an empty folder, only gives the "nothing to add"
            // message.
            if (filePaths.Length == 0)
            {
                PDFConvert.FileConvertChannel.ShowMessage("没有可以添加的文件", false);
            }
            else if (filePaths.Length == 1 && noExtFileList.Count == 1 && contFileList.Count == 0)
            {
                FaultGuider(noExtFileList.First());
            }
            else if (filePaths.Length == 1 && noExtFileList.Count == 0 && contFileList.Count == 1)
            {
                PDFConvert.FileConvertChannel.ShowMessage("列表中已存在该文件", false);
            }
            else if (noExtFileList.Any() || contFileList.Any())
            {
                PDFConvert.FileConvertChannel.ShowMessage($"已为您过滤{noExtFileList.Count + contFileList.Count}个无法识别或已存在的文件", false);
            }
            FileCheckedChanged();  //当添加新文件后，修改列表全选项的选中状态
            FileNameWidthChanged(); //当添加新文件后，修改文件名列的宽度
        }

        /// <summary>
        /// Tests the rejected file against five other formats in list order and uses the first
        /// format that accepts it. After a confirm prompt the channel switches to that format, then
        /// re-adds the file through OnAddFiles 50 ms later on the UI dispatcher, so the add runs
        /// after the switch call has returned.
        /// </summary>
        private void FaultGuider(string path)
        {
            string ext = Path.GetExtension(path).ToLower();
            string tips = "无法识别该文件格式";
            List<ConvertFormat> types = new List<ConvertFormat> { ConvertFormat.ImgConvert, ConvertFormat.Ocr, ConvertFormat.CommonCompress, ConvertFormat.Common2Png, ConvertFormat.PdfToOffice };
            foreach (var type in types)
            {
                if (m_Convert.CheckFileExt(ext, type))
                {
                    tips = "不支持该格式，检测到文件为" + (m_Convert.GetFileTypeDescribe(type)) + "，" + Environment.NewLine + "是否前往" + GeneralUtility.GetDescriptionByEnum(type) + "界面？";
                    if (DlgMessage.OkCancel(tips, "提示", "", true, "确认前往", "取消"))
                    {
                        FileConvertChannel.Singleton.OnChangedConverter(type);
                        Task.Delay(50).ContinueWith(task =>
                        {
                            SoftUtility.Dispatcher.Invoke(() =>
                            {
                                FileConvertChannel.Singleton.OnAddFiles(new string[] { path });
                            });
                        });
                    }
                    // Returns after the first matching format whether or not the user confirms;
                    // the generic "无法识别" tip is shown only when none match.
                    return;
                }
            }
            PDFConvert.FileConvertChannel.ShowMessage(tips, false);
        }
        /// <summary>
        /// Runs on a worker thread for each new row. GetPageCount's result picks the outcome: -1
        /// asks for a password, -2 reports the error held in item.Error, and an exception reports
        /// its message. Any failure removes the row from the page, the name list and the shared
        /// list; a row that survives is cached in the shared list unless an entry with the same
        /// path is already there.
        /// </summary>
        private void LoadDocumentPages(ItemInfomation item)
        {
            bool bIsSuccess = true;
            try
            {
                item.TotalPages = m_Convert.GetPageCount(item);
                item.TotalPagesStr = item.TotalPages.ToString();
                item.MaxConvertPages = item.TotalPages;
                if (File.Exists(item.SourceFilePath))
                {
                    FileInfo fileInfo = new FileInfo(item.SourceFilePath);
                    // Shows kilobytes under 1 MB and megabytes otherwise, to two decimals: 524288
                    // bytes gives "512.00KB", 3145728 bytes gives "3.00MB".
                    item.FileSize = fileInfo.Length / 1024f / 1024 < 1 ? string.Format("{0:F2}", fileInfo.Length / 1024f) + "KB" : string.Format("{0:F2}", (fileInfo.Length / 1024f / 1024)) + "MB";
                }
            }
            catch (Exception ex)
            {
                // bIsSuccess is captured by the closure. Dispatcher.Invoke is synchronous, so the
                // flag is set before the finally block reads it.
                Dispatcher.Invoke(() =>
                {
                    bIsSuccess = false;
                    string errMessage;
                    // Known library messages are matched by lowercase substring and replaced with
                    // friendlier text; anything else is shown as is.
                    if (ex.Message.ToLower().Contains("unsupported file format:"))
                        errMessage = "文档读取失败，已为你过滤有异常的文件";
                    else if (ex.Message.ToLower().Contains("the process cannot access the file"))
                        errMessage = "\"" + item.SourceFilePath + "\"被占用，转换失败";
                    else
                        errMessage = ex.Message;
                    PDFConvert.FileConvertChannel.ShowMessage(errMessage, false);
                });
            }
            finally
            {
                Dispatcher.Invoke(() =>
                {
                    // These checks run in finally, so they also run after an exception, on
                    // whatever TotalPages holds. A cancelled password dialog counts as a failure.
                    if (item.TotalPages == -1)
                    {
                        item.TotalPagesStr = "已加密";
                        var pass = new WinPassword(m_Convert, item, false);
                        if (pass.ShowDialog() != true)
                        {
                            bIsSuccess = false;
                        }
                    }
                    else if (item.TotalPages == -2)
                    {
                        bIsSuccess = false;
                        // This branch uses item.Error.Message, so it assumes GetPageCount set
                        // item.Error when it returned -2.
                        PDFConvert.FileConvertChannel.ShowMessage("文档读取失败，" + (item.Error.Message.Contains("Incorect file format") ? "已为你过滤有异常的文件" : item.Error.Message), false);
                    }
                    // PDF分割读取页数,必须再次读取，否则页码无法选择
                    if (m_ConvertFormat == ConvertFormat.PdfSplit)
                    {
                        m_Convert.InitPageList(item, true, true);
                        // Applies the current split mode and range text to the new row, just as
                        // the mode change handlers do for existing rows.
                        PdfSplitMode_Changed(item);
                    }
                    if (!bIsSuccess)
                    {
                        // The removal runs on the UI thread because m_ConvertList is bound to the
                        // grid, and under the lock because the shared list is touched too.
                        lock (SystemInfos.Singleton.CurrentConverterListLock)
                        {
                            m_ConvertList.Remove(item);
                            m_FileNameList.Remove(item.SourceFilePath);
                            if (SystemInfos.Singleton.CurrentConverterFileList.Contains(item))
                            {
                                SystemInfos.Singleton.CurrentConverterFileList.Remove(item);
                            }
                        }
                    }
                });
                // 文件最终未读取成功，不缓存
                if (Dispatcher.Invoke(() => m_ConvertList.Contains(item)))
                {
                    lock (SystemInfos.Singleton.CurrentConverterListLock)
                    {
                        if (SystemInfos.Singleton.CurrentConverterFileList.Count == 0)
                        {
                            SystemInfos.Singleton.CurrentConverterFileList.Add(item);
                        }
                        else if (SystemInfos.Singleton.CurrentConverterFileList.All(x => x.SourceFilePath != item.SourceFilePath))
                        {
                            SystemInfos.Singleton.CurrentConverterFileList.Add(item);
                        }
                    }
                }
            }
        }

        public void BtnAddFolder_Click(object sender, RoutedEventArgs e)
        {
            // Adding a folder is ignored during a run. Exceptions from listing the folder, such as
            // access denied, are shown as messages instead of escaping.
            if (!FileConvertChannel.Singleton.IsFinished)
            {
                return;
            }
            string path = SelectFolder();
            if (path != null)
            {
                try
                {
                    List<string> items = FileConvertChannel.GetAllFiles(path);
                    AddFiles(items.ToArray());
                }
                catch (Exception ex)
                {
                    PDFConvert.FileConvertChannel.ShowMessage(ex.Message, false);
                }
            }
        }

        public void BtnClear_Click(object sender, RoutedEventArgs e)
        {
            // Clearing needs an idle channel, at least one row and a confirmation, and then keeps
            // other formats' cached files by calling ClearList(false).
            if (!FileConvertChannel.Singleton.IsFinished)
            {
                return;
            }
            if (m_ConvertList.Count <= 0)
            {
                return;
            }
            if (PDFConvert.FileConvertChannel.ShowMessage("是否从列表中移除所有文件?", true))
            {
                ClearList(false);
            }
        }

        /// <summary>
        /// With isClearAll true the shared list is emptied. With false only shared entries whose
        /// converter type equals that of a converter built for
        /// SystemInfos.Singleton.CurrentConverter are removed, so files cached by pages of other
        /// formats remain. The page's own two lists are cleared in both cases.
        /// </summary>
        public void ClearList(bool isClearAll = true)
        {
            lock (SystemInfos.Singleton.CurrentConverterListLock)
            {
                if (isClearAll)
                {
                    SystemInfos.Singleton.CurrentConverterFileList.Clear();
                }
                else
                {
                    var converterType = ConvertFactory.CreateConvert(SystemInfos.Singleton.CurrentConverter).GetType();
                    // 直接通过文件转换类型处理
                    foreach (ItemInfomation removeItemInfo in SystemInfos.Singleton.CurrentConverterFileList.Where(x => x.Converter.GetType() == converterType).ToList())
                    {
                        if (SystemInfos.Singleton.CurrentConverterFileList.Contains(removeItemInfo))
                        {
                            SystemInfos.Singleton.CurrentConverterFileList.Remove(removeItemInfo);
                        }
                    }
                }
            }
            m_ConvertList?.Clear();
            m_FileNameList?.Clear();
        }

        public void RemoveItem(List<ItemInfomation> itemList)
        {
            lock (SystemInfos.Singleton.CurrentConverterListLock)
            {
                foreach (var item in itemList)
                {
                    // A placeholder only; it is used only when Any finds a matching path, and that
                    // match overwrites it.
                    ItemInfomation delItem = new ItemInfomation();
                    // Shared entries are matched by source path, not by reference, so the entry is
                    // found even when the shared list holds a different object for the same file.
                    if (SystemInfos.Singleton.CurrentConverterFileList.Any(x =>
                    {
                        if (x.SourceFilePath == item.SourceFilePath)
                        {
                            delItem = x;
                            return true;
                        }
                        else
                            return false;
                    }))
                    {
                        SystemInfos.Singleton.CurrentConverterFileList.Remove(delItem);
                    }
                    // The removed row is marked Remove, so any code still holding the object can
                    // see it was taken off the list.
                    item.Status = StatusType.Remove;
                    m_ConvertList.Remove(item);
                    m_FileNameList.Remove(item.SourceFilePath);
                }
            }
            // When the last row is gone the channel is told through OnEndConvert(true).
            if (m_ConvertList.Count <= 0)
            {
                FileConvertChannel.Singleton.OnEndConvert(true);
            }
        }
        private void BtnRemove_Click(object sender, RoutedEventArgs e)
        {
            if (PDFConvert.FileConvertChannel.ShowMessage("是否从列表中移除该文件?", true) == false)
            {
                return;
            }
            // Acts on the grid's selected row; nothing happens if none is selected after
            // confirming.
            ItemInfomation itemInfo = dataFileList.SelectedItem as ItemInfomation;

            if (itemInfo != null)
            {
                RemoveItem(new List<ItemInfomation> { itemInfo });
            }
        }

        private void BtnOpenFolder_Click(object sender, RoutedEventArgs e)
        {
            ItemInfomation itemInfo = dataFileList.SelectedItem as ItemInfomation;
            if (itemInfo != null)
            {
                OpenFile(itemInfo, false);
            }
        }

        private void BtnOpenFile_Click(object sender, RoutedEventArgs e)
        {
            ItemInfomation itemInfo = dataFileList.SelectedItem as ItemInfomation;
            if (itemInfo != null)
            {
                OpenFile(itemInfo, true);
            }
        }

        /// <summary>
        /// With isOpenFile true the file is launched through the shell (UseShellExecute), so the
        /// system's default viewer opens it; a launch failure shows the message about installing a
        /// reader. With false the file is only revealed in its folder, and only if the path still
        /// exists.
        /// </summary>
        private void OpenFile(ItemInfomation itemInfo, bool isOpenFile)
        {
            string filePath = itemInfo.SourceFilePath;
            if (isOpenFile)
            {
                if (!File.Exists(filePath))
                {
                    filePath = itemInfo.SourceFilePath;
                }
                try
                {
                    Process p = new Process();
                    ProcessStartInfo info = new ProcessStartInfo(filePath);
                    info.UseShellExecute = true;
                    p.StartInfo = info;
                    p.Start();
                }
                catch (Exception)
                {
                    PDFConvert.FileConvertChannel.ShowMessage("预览文件时请确保本机上安装相应阅读软件", false);
                }
            }
            else
            {
                if (File.Exists(filePath) || Directory.Exists(filePath))
                {
                    GeneralUtility.OpenFolderAndSelectFile(filePath);
                }
            }
        }

        /// <summary>
        /// Each row's action button acts on its status: finished, pending, stopped or failed rows
        /// are forced into a single-row StartConvert; Converting and None swap with each other;
        /// Remove and other states are ignored. Rows still reading their page count are refused
        /// first.
        /// </summary>
        private void Image_PreviewMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            ItemInfomation itemInfo = dataFileList.SelectedItem as ItemInfomation;
            if (itemInfo == null)
            {
                PDFConvert.FileConvertChannel.ShowMessage("读取出错,请重新操作!", false);
                return;
            }
            if (itemInfo.TotalPagesStr == "读取中")
            {
                PDFConvert.FileConvertChannel.ShowMessage("当前文档正在读取中，不可操作!", false);
                return;
            }
            switch (itemInfo.Status)
            {
                case StatusType.Error:
                case StatusType.Done:
                case StatusType.Convert:
                case StatusType.Stop:
                    itemInfo.ItemIsChecked = true;//重用意味着强转
                    itemInfo.PersentValue = 0;
                    itemInfo.Status = StatusType.Convert;
                    List<ItemInfomation> itemList = new List<ItemInfomation>() { itemInfo };
                    Globals.OnSendBuriedCode(SolnoLiaTech.Model.DataCollectionLogContentTypeEnum.BtnClick, new List<object> { "单个转换" });
                    StartConvert(itemList);
                    break;
                case StatusType.Converting:
                    itemInfo.Status = StatusType.None;
                    break;
                case StatusType.None:
                    itemInfo.Status = StatusType.Converting;
                    break;
                case StatusType.Remove:
                    break;
                default:
                    break;
            }
        }
        #region "拖拽"
        private void Grid_Drop(object sender, System.Windows.DragEventArgs e)
        {
            // Drops are taken only when the data holds files and SystemInfos reports no run in
            // progress. Each dropped path is expanded through GetAllFiles before anything is
            // added.
            if (e.Data.GetDataPresent(System.Windows.DataFormats.FileDrop) && SystemInfos.Singleton.IsFinished)
            {
                List<string> items = new List<string>();
                foreach (string path in (e.Data.GetData(System.Windows.DataFormats.FileDrop) as string[]))
                {
                    List<string> fileList = FileConvertChannel.GetAllFiles(path);
                    items.AddRange(fileList.ToArray());
                }                
                // InvokeAsync defers AddFiles so the drop handler returns before the rows and any
                // messages are produced.
                Dispatcher.InvokeAsync(() =>
                {
                    AddFiles(items.ToArray());
                });
            }
        }

        private void Grid_DragEnter(object sender, System.Windows.DragEventArgs e)
        {
            // Shows the copy cursor only for file drops; anything else shows the no-drop cursor.
            e.Effects = e.Data.GetDataPresent(System.Windows.DataFormats.FileDrop) ? System.Windows.DragDropEffects.Copy : System.Windows.DragDropEffects.None;
        }

        //判定点的是否为DatagridRow （拿点击位置转化为元素）
        private object GetDataGridHitTest(MouseButtonEventArgs e)
        {
            // Walks up the visual tree from the clicked element until a DataGridRow or the root.
            // Null comes back when the click was not inside a row.
            System.Windows.Point pt = e.GetPosition(this.dataFileList);
            DependencyObject dep = dataFileList.InputHitTest(pt) as DependencyObject;
            while (dep != null)
            {
                if (dep is DataGridRow)
                {
                    break;
                }
                dep = VisualTreeHelper.GetParent(dep);
            }
            return dep;
        }

        private void DataFileList_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // A click on empty grid space clears the selection, so row buttons that read
                // SelectedItem do not act on an old row. Any exception here is ignored.
                if (!(GetDataGridHitTest(e) is DataGridRow))
                {
                    dataFileList.Focus();
                    dataFileList.SelectedIndex = -1;
                }
            }
            catch (Exception)
            {
            }
        }

        private void BtnNavigateUI_Click(object sender, RoutedEventArgs e)
        {
            OpenFileDialog();
        }

        private void BtnStartConvert_Click(object sender, RoutedEventArgs e)
        {
            // 在转换过程中，按钮为点击 => 变成终止
            if (FileConvertChannel.Singleton.IsFinished == true)
            {
                // When idle, every row's error, progress and status are reset before StartConvert;
                // StartConvert then queues only the checked ones. The analytics event is sent only
                // when there is at least one row.
                foreach (ItemInfomation item in m_ConvertList)
                {
                    item.Error = null;
                    item.PersentValue = 0;
                    item.Status = StatusType.Convert;
                }
                if (m_ConvertList.Count > 0)
                {
                    Globals.OnSendBuriedCode(SolnoLiaTech.Model.DataCollectionLogContentTypeEnum.BtnClick, new List<object> { "开始转换" });
                }
                StartConvert();
            }
            else
            {
                // While running, the same button stops the run: the channel's ClearList runs on a
                // worker thread, and only if a clear is not already under way.
                if(!FileConvertChannel.Singleton.IsClearTask)
                {                    
                    Task.Run(() =>
                    {
                        FileConvertChannel.Singleton.ClearList(false, false);
                    });
                }
            }
        }
        #endregion

        private void PdfSplitMode_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            // The pattern matches input with no digit, comma (ASCII or full-width) or hyphen, and
            // such input is blocked. Input with at least one allowed character gets through here,
            // for example a pasted "1a", and TextChanged cleans it later.
            Regex re = new Regex("^[^0-9,，-]*$");
            e.Handled = re.IsMatch(e.Text);
        }

        private void PdfSplitMode_TextChanged(object sender, TextChangedEventArgs e)
        {
            System.Windows.Controls.TextBox tbox = sender as System.Windows.Controls.TextBox;
            if (tbox != null)
            {
                // Spaces and full-width commas become ASCII commas, so "1 3，5" becomes "1,3,5".
                tbox.Text = tbox.Text.Replace(" ", ",");
                tbox.Text = tbox.Text.Replace("，", ",");
                Regex regex = new Regex("^[0-9,，-]*$");
                if (!regex.IsMatch(tbox.Text))//通过正则表达式来判断是否有非法字符
                {
                    // Only the custom-range box is stripped of other characters: "1-3,a5" becomes
                    // "1-3,5", since the run "a" and any commas after it are removed.
                    if (tbox.Name == PdfSplitTextBox_Customize.Name)
                    {
                        Regex rex = new Regex("[^0-9,，-]+,*");
                        tbox.Text = rex.Replace(tbox.Text, "");
                    }
                }
                // Rewriting Text moves the caret, so it is put back at the end for further typing.
                tbox.SelectionStart = tbox.Text.Length;
            }
            // Every edit is applied to the eligible rows straight away.
            PdfSplitMode_Changed();
        }

        private void PdfSplitMode_Changed(object sender, SelectionChangedEventArgs e)
        {
            // The first entry splits every N pages, the second by custom ranges.
            SystemInfos.Singleton.IsPDFSplitByPage = PdfSplitMode.SelectedIndex == 0;
            System.Windows.Controls.TextBox tbox = sender as System.Windows.Controls.TextBox;
            if (tbox != null)
            {
                tbox.Text = tbox.Text.Replace(" ", ",");
                tbox.SelectionStart = tbox.Text.Length;
            }
            PdfSplitMode_Changed();
        }

        /// <summary>
        /// Only rows that are pending, stopped or failed get the new split setting; rows converting
        /// or done keep theirs.
        /// </summary>
        private void PdfSplitMode_Changed()
        {
            foreach (var item in m_ConvertList)
            {
                if (item.Status == StatusType.Convert || item.Status == StatusType.Stop || item.Status == StatusType.Error)
                {
                    PdfSplitMode_Changed(item);
                }
            }
        }

        /// <summary>
        /// A row with no page list just gets the full range. In by-page mode the "every N" text
        /// becomes PageRangeSave and is parsed with ToInt: N = 5 on 12 pages shows "每5页分割", while N
        /// = 20 on 12 pages falls back to "全部". In custom mode the label shows MaxConvertPages
        /// after InitPageList has run with the new range text.
        /// </summary>
        private void PdfSplitMode_Changed(ItemInfomation itemInfo)
        {
            if (itemInfo.Pagelist != null && itemInfo.Pagelist.Count > 0)
            {
                if (SystemInfos.Singleton.IsPDFSplitByPage)
                {
                    itemInfo.Pattern = ConvertPattern.ByPageOut;
                    itemInfo.PageRangeSave = PdfSplitTextBox_Every.Text;
                    // InitPageList runs after Pattern and PageRangeSave are set for the new mode.
                    m_Convert.InitPageList(itemInfo, true, true);
                    if(itemInfo.PageRangeSave.ToInt() > itemInfo.TotalPages)
                    {
                        itemInfo.PageRangeSave = itemInfo.PageRangeSaveShow = "全部";
                        return;
                    }
                    itemInfo.PageRangeSaveShow = "每" + itemInfo.PageRangeSave + "页分割";
                }
                else
                {
                    itemInfo.Pattern = ConvertPattern.Appoint;
                    itemInfo.PageRangeSave = PdfSplitTextBox_Customize.Text;
                    m_Convert.InitPageList(itemInfo, true, true);
                    itemInfo.PageRangeSaveShow = $"自定义,共{itemInfo.MaxConvertPages}页";
                    if (string.IsNullOrWhiteSpace(PdfSplitTextBox_Customize.Text))
                    {
                        // Whitespace-only custom text is reset to an empty string.
                        PdfSplitTextBox_Customize.Text = "";
                    }
                }
            }
            else
            {
                itemInfo.PageRangeSave = "全部";
            }
        }

        private void ImagesCheckBox_Click(object sender, RoutedEventArgs e)
        {
            System.Windows.Controls.CheckBox cb = sender as System.Windows.Controls.CheckBox;
            foreach (var item in m_ConvertList)
            {
                // Copies the select-all box's state to every row.
                item.ItemIsChecked = (bool)cb.IsChecked;
            }
        }

        private void SelectPageNumber_Click(object sender, RoutedEventArgs e)
        {
            // Page selection is refused for users without AllPermissions, who see the member tips
            // dialog instead.
            if (SoftUtility.SoftInfo.AllPermissions == false)
            {
                NonmemberTips tips = new NonmemberTips(true);
                tips.ShowDialog();
                return;
            }
            // The button's Tag carries its row, so this works without selecting the row first.
            // Only pending, stopped or failed rows can be edited.
            ItemInfomation itemInfo = (sender as FrameworkElement).Tag as ItemInfomation;
            if (itemInfo.Status != StatusType.Convert && itemInfo.Status != StatusType.Stop && itemInfo.Status != StatusType.Error)
            {
                return;
            }
            // PdfSplit  Img2Pdf 需要全部读取
            if (m_Convert is PDFConvert.Common.Converters.PdfSplit || m_Convert is Img2Pdf)
            {
                // Split and image-to-PDF pages read the full page list now; other formats do a
                // lighter read, and the dialog reads the rest when it needs it.
                m_Convert.InitPageList(itemInfo, true, true);
            }
            else
            {
                // 考虑到图片格式读取目录比较费时，暂不读取其它格式目录，待在读取页码对话框中在读取目录，此时要求必须能读取目录
                m_Convert.InitPageList(itemInfo, false, false);
            }
            PageNumberSelection page;
            // The dialog's split flag comes from SystemInfos.Singleton.CurrentConverter, not from
            // m_ConvertFormat.
            if (SystemInfos.Singleton.CurrentConverter == ConvertFormat.PdfSplit)
            {
                page = new PageNumberSelection(itemInfo.Converter, itemInfo, true);
            }
            else
            {
                page = new PageNumberSelection(itemInfo.Converter, itemInfo, false);
            }
            page.ShowDialog();
            // A stopped or failed row that was edited becomes pending, checked and zero again, so
            // the next start picks it up.
            if (itemInfo.Status != StatusType.Convert)
            {
                itemInfo.PersentValue = 0;
                itemInfo.Status = StatusType.Convert;
                itemInfo.ItemIsChecked = true;
            }
        }

        private void ListSortUp_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SolnoLiaTech.UserControls.ImagesButton btn = sender as SolnoLiaTech.UserControls.ImagesButton;
                if (btn == null || btn.Tag == null)
                {
                    return;
                }
                ItemInfomation selectItemInfo = btn.Tag as ItemInfomation;
                int index = m_ConvertList.IndexOf(selectItemInfo);
                // On the first row index - 1 is -1 and Move throws; the catch ignores it, so the
                // row stays put. The move raises CollectionChanged, which renumbers FileIndex.
                m_ConvertList.Move(index, index - 1);
            }
            catch
            {
            }
        }

        private void ListSortDown_Click(object sender, RoutedEventArgs e)
        {
            try
            {
                SolnoLiaTech.UserControls.ImagesButton btn = sender as SolnoLiaTech.UserControls.ImagesButton;
                if (btn == null || btn.Tag == null)
                {
                    return;
                }
                ItemInfomation selectItemInfo = btn.Tag as ItemInfomation;
                int index = m_ConvertList.IndexOf(selectItemInfo);
                // On the last row index + 1 is past the end and Move throws; the catch ignores it.
                // A successful move renumbers FileIndex through CollectionChanged.
                m_ConvertList.Move(index, index + 1);
            }
            catch (Exception)
            {
            }
        }

        private void ImagesRadioButton_Checked(object sender, RoutedEventArgs e)
        {
            SolnoLiaTech.UserControls.ImagesRadioButton rb = sender as SolnoLiaTech.UserControls.ImagesRadioButton;
            if (rb != null)
            {
                // The radio button's name picks which shared flag to set; unknown names set
                // nothing.
                switch (rb.Name)
                {
                    case "OutOldDocument":
                        SystemInfos.Singleton.IsOutNewDocument = false;
                        break;
                    case "OutNewDocument":
                        SystemInfos.Singleton.IsOutNewDocument = true;
                        break;
                    case "SpeedMode":
                        SystemInfos.Singleton.IsQuavaLiofEditMode = true;
                        break;
                    case "CompatibilityMode":
                        SystemInfos.Singleton.IsQuavaLiofEditMode = false;
                        break;
                    case "AutomaticallyPaginate":
                        SystemInfos.Singleton.IsAutomaticallyPaginate = true;
                        break;
                    case "PaginationByWorkbook":
                        SystemInfos.Singleton.IsAutomaticallyPaginate = false;
                        break;
                    default:
                        break;
                }
            }

            // Runs for every radio button, including the output and pagination ones, and resets
            // every row's Pattern from IsQuavaLiofEditMode.
            foreach (var item in m_ConvertList)
            {
                item.Pattern = SystemInfos.Singleton.IsQuavaLiofEditMode ? ConvertPattern.DuoCengEditMode : ConvertPattern.ZiDingYiMoShi;
            }
        }

        private void FileChecked(object sender, RoutedEventArgs e)
        {
            // Each row checkbox click updates the select-all box.
            FileCheckedChanged();
        }

        /// <summary>
        /// 列表中文件选中改变后修改全选选项的选中状态
        /// </summary>
        private void FileCheckedChanged()
        {
            // All is true on an empty list, so the select-all box shows checked when there are no
            // rows.
            if (m_ConvertList.All(x => x.ItemIsChecked == true))
            {
                this.AllFileChecked.IsChecked = true;
            }
            else
            {
                this.AllFileChecked.IsChecked = false;
            }
        }

        /// <summary>
        /// 文件名宽度变化
        /// </summary>
        private void DataFileList_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Widths are fractions of the grid's ActualWidth, so they are recomputed on every
            // resize.
            FileNameWidthChanged();
        }
        /// <summary>
        /// 当修改了隐藏的列项时调用
        /// </summary>
        private void FileNameWidthChanged()
        {
            int hiddenColumnCount = 0;
            int visibleColumnCount = 0;
            // Only visible columns are counted; the hidden count is then taken from a fixed total
            // of six. With three visible the share is 0.22 + 0.3 = 0.52, and with six visible it
            // is 0.18. More than six visible gives a negative count, for example seven gives 0.13.
            foreach (DataGridColumn column in dataFileList.Columns)
            {
                if (column.Visibility == Visibility.Visible)
                {
                    visibleColumnCount += 1;
                }
            }
            // The width rule assumes six columns in all. With the four columns in this grid all
            // visible, hiddenColumnCount is 2 and the name gets 0.42 of the grid width; with five
            // visible it is 1 and the share is 0.23.
            hiddenColumnCount = 6 - visibleColumnCount;
            if (hiddenColumnCount >= 2)
            {
                foreach (var item in m_ConvertList)
                {
                    // The same width is written to every row and rounded to one decimal place;
                    // rows added later get it when this method runs again.
                    item.FileNameWidth = Math.Round(dataFileList.ActualWidth * (0.22 + 0.1 * hiddenColumnCount), 1);
                }
            }
            else
            {
                foreach (var item in m_ConvertList)
                {
                    item.FileNameWidth = Math.Round(dataFileList.ActualWidth * (0.18 + 0.05 * hiddenColumnCount), 1);
                }
            }

        }
        private void BtnSpin_Click(object sender, RoutedEventArgs e)
        {
            // The rotate preview acts on the selected row and is refused for rows still reading
            // their page count.
            ItemInfomation itemInfo = dataFileList.SelectedItem as ItemInfomation;
            if (itemInfo == null)
            {
                PDFConvert.FileConvertChannel.ShowMessage("读取出错,请重新操作!", false);
                return;
            }
            if (itemInfo.TotalPagesStr == "读取中")
            {
                PDFConvert.FileConvertChannel.ShowMessage("当前文档正在读取中，不可操作!", false);
                return;
            }
            if (itemInfo.Status == StatusType.Convert || itemInfo.Status == StatusType.Stop || itemInfo.Status == StatusType.Error || itemInfo.Status == StatusType.Done)
            {
                // Stopped, failed or done rows become pending, checked and zero again before the
                // dialog opens, so the rotation is used at the next start. Pending rows open as
                // they are, and rows in other states do not open the dialog.
                if (itemInfo.Status == StatusType.Stop || itemInfo.Status == StatusType.Error || itemInfo.Status == StatusType.Done)
                {
                    itemInfo.ItemIsChecked = true;
                    itemInfo.PersentValue = 0;
                    itemInfo.Status = StatusType.Convert;
                }
                DlgRotatePreview dlg = new DlgRotatePreview(itemInfo);
                dlg.ShowDialog();
            }
        }

    }
}
