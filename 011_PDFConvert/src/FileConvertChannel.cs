/*
 * Queues file conversions and runs them on background tasks, then reports each batch's outcome
 * through events and message dialogs. One shared instance starts a polling loop in its
 * constructor. That loop takes items that AddConvert queued and starts one conversion task per
 * item, with at most CpuNumber items converting at once. RunForList instead converts a whole array
 * inside a single task. Every task is stored in TaskDictionary under its CancellationTokenSource
 * so that ClearList can cancel it and wait for it. Both paths end in OnEndConvert, which reads and
 * then empties the shared failure list and sets IsFinished back to true.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace PDFConvert
{
    public class FileConvertChannel
    {
        /// <summary>
        /// AddConvert sets this to true and OnEndConvert resets it. While it is true,
        /// ActionForNonmemberAchieve stores the first dialog answer in RunForOneCheckedValue and
        /// reuses it, so later items of the same queued run get no dialog.
        /// </summary>
        public bool IsRunForOne = false;
        ///// <summary>
        ///// 主窗口
        ///// </summary>
        public System.Windows.Window MainWindow { get; set; } = null;

        ///// <summary>
        ///// 程序结束
        ///// </summary>
        public bool IsAppExiting { get; set; }

        ///// <summary>
        ///// 是否清楚任务
        ///// </summary>
        public bool IsClearTask { get; set; }

        /// <summary>
        /// 打印是否结束
        /// </summary>
        public bool IsFinished { get; private set; }

        /// <summary>
        /// 对话框开启
        /// </summary>
        public event EventHandler<EventArgs> DialogOpened;
        /// <summary>
        /// 对话框关闭
        /// </summary>
        public event EventHandler<EventArgs> DialogClosed;

        /// <summary>
        /// AddConvert raises this once for each item it newly queues, and RunForList raises it once
        /// per batch.
        /// </summary>
        public event EventHandler<EventArgs> StartConverted;
        /// <summary>
        /// Raised near the end of OnEndConvert, before the failure list is cleared. The sender is
        /// the boxed isManul flag, not this instance.
        /// </summary>
        public event EventHandler<EventArgs> EndConverted;
        /// <summary>
        /// OnChangedConverter and OnAddFiles call these delegates directly, so each must be
        /// assigned before its caller runs.
        /// </summary>
        public Action<string> ChangedConverter { get; set; }
        public Action<string[]> AddFiles { get; set; }
        /// <summary>
        /// Holds the last output location. Run sets it when a batch drains and ProcessConvertFail
        /// sets it for each successful item. The success dialogs in OnEndConvert use it to choose
        /// the folder to open.
        /// </summary>
        public string FilePath = "";
        public Action<SolnoLiaTech.Model.DataCollectionLogContentTypeEnum, List<object>> SendBuriedCode { get; set; }


        /// <summary>
        /// 单例
        /// </summary>
        public static FileConvertChannel Singleton { get { return NestedClass.Singleton; } }

        /// <summary>
        /// The shared instance is built by this holder's static field initializer. The runtime runs
        /// that initializer once, so the constructor, and with it the Run loop, starts only once.
        /// </summary>
        private class NestedClass
        {
            public NestedClass()
            {

            }
            internal static readonly FileConvertChannel Singleton = new FileConvertChannel();
        }



        /// <summary>
        /// 转换线程集合
        /// </summary>
        public Dictionary<CancellationTokenSource, Task> TaskDictionary { get; set; } = new Dictionary<CancellationTokenSource, Task>();
        /// <summary>
        /// 任务列表锁
        /// </summary>
        private readonly object TaskListLockObj = new object();
        /// <summary>
        /// 之前的几种类型文件暂存
        /// </summary>
        private Dictionary<Common.Enums.ConvertFormat, PageFileList> m_PageList = new Dictionary<Common.Enums.ConvertFormat, PageFileList>();
        /// <summary>
        /// 转换文件队列
        /// </summary>
        private List<Common.Models.ItemInfomation> m_ConvertFileQueue = new List<Common.Models.ItemInfomation>();
        /// <summary>
        /// Holds the nonmember dialog answer under the key "result" for the current queued run.
        /// OnEndConvert clears it so the next run asks again.
        /// </summary>
        public Dictionary<object, object> RunForOneCheckedValue = new Dictionary<object, object>();

        /// <summary>
        /// 转换失败列表
        /// </summary>
        private List<Common.Models.ItemInfomation> m_ConvertFailList = new List<Common.Models.ItemInfomation>();
        /// <summary>
        /// 锁对象
        /// </summary>
        private readonly object m_LockObject = new object();
        /// <summary>
        /// 构造函数
        /// </summary>
        private FileConvertChannel()
        {
            // Nothing is queued yet, so the instance starts in the finished state. The flag is
            // mirrored into SystemInfos so code that reads it there agrees.
            IsFinished = true;
            Common.Models.SystemInfos.Singleton.IsFinished = true;
            //开启执行线程
            CancellationTokenSource cts = new CancellationTokenSource();
            // The queue loop runs for the life of the app and stops only when IsAppExiting becomes
            // true. Its entry is added first, and ClearList skips the first entry with Skip(1)
            // when isClearAll is false.
            Task t = Task.Factory.StartNew(Run);
            // The token is not passed to StartNew and Run never reads it, so cancelling it in
            // ClearList does not stop the loop; only IsAppExiting does.
            TaskDictionary.Add(cts, t);
        }

        #region 正常执行
        /// <summary>
        /// 执行
        /// </summary>
        private void Run()
        {
            // itemList holds the items converting right now and caps concurrency.
            // processFileFormat gathers every item started since the last batch ended, so
            // OnEndConvert receives the whole batch.
            List<Common.Models.ItemInfomation> itemList = new List<Common.Models.ItemInfomation>();
            List<Common.Models.ItemInfomation> processFileFormat = new List<Common.Models.ItemInfomation>();
            while (!IsAppExiting)
            {
                // Fills free slots up to CpuNumber. For example, with CpuNumber 4 and 2 items
                // converting, up to 2 more items are taken before the outer sleep.
                while (itemList.Count < Common.Models.SystemInfos.Singleton.CpuNumber)
                {
                    Common.Models.ItemInfomation itemInfo = null;
                    lock (m_LockObject)
                    {

                        // With an empty queue it waits 200 ms and leaves the fill loop; the outer
                        // loop then waits another 200 ms before polling again.
                        if (m_ConvertFileQueue.Count <= 0)
                        {
                            Thread.Sleep(200);
                            break;
                        }
                        // Takes the oldest item first, under the same lock that ClearList uses to
                        // empty the queue.
                        itemInfo = m_ConvertFileQueue.ElementAt(0);
                        m_ConvertFileQueue.RemoveAt(0);
                    }
                    if (itemInfo != null)
                    {
                        // Items cancelled while still queued get no task and are never added to
                        // processFileFormat, so they are left out of this batch's counts.
                        if (itemInfo.Status != Common.Enums.StatusType.Cancel)
                        {
                            // The default output folder is the source folder plus a subfolder
                            // named SoftName. For example, D:\in\a.pdf gives D:\in\SoftName, and a
                            // file already in that subfolder stays there.
                            string outputDir = System.IO.Path.GetDirectoryName(itemInfo.SourceFilePath);
                            if (!outputDir.EndsWith(SolnoLiaTech.Utility.SoftUtility.SoftUtility.SoftInfo.SoftName) && !outputDir.EndsWith(SolnoLiaTech.Utility.SoftUtility.SoftUtility.SoftInfo.SoftName + @"\"))
                                outputDir = System.IO.Path.Combine(outputDir, SolnoLiaTech.Utility.SoftUtility.SoftUtility.SoftInfo.SoftName);
                            // When IsUsedSourcesPath is false, every item goes to the configured
                            // OutputDir instead.
                            string dir = Common.Models.SystemInfos.Singleton.IsUsedSourcesPath ? outputDir : Common.Models.SystemInfos.Singleton.OutputDir;
                            // A trailing backslash is added so the stored FileConvertPath always
                            // ends in a separator.
                            if (!dir.EndsWith(@"\"))
                                dir += @"\";
                            itemInfo.Status = Common.Enums.StatusType.Converting;
                            itemInfo.FileConvertPath = dir;
                            // This token times out after three minutes. It bounds the folder
                            // watcher that CheckDirectoryStatus starts, and the task cancels it as
                            // soon as Convert returns.
                            CancellationTokenSource checkToken = new CancellationTokenSource(TimeSpan.FromMinutes(3));
                            // The space warnings run through Dispatcher.Invoke, which returns only
                            // after the UI thread has run them. This loop waits until then.
                            FileConvertChannel.CheckDirectoryStatus(dir, new System.IO.FileInfo(itemInfo.SourceFilePath).Length, checkToken);
                            // Each item gets its own token, which is passed to StartNew and stored
                            // in TaskDictionary. A cancel before the task starts keeps it from
                            // running. Once running, the task checks the token only after Convert
                            // returns.
                            CancellationTokenSource cts = new CancellationTokenSource();
                            // The item is added to itemList before its task starts, so the slot
                            // count includes it at once.
                            itemList.Add(itemInfo);
                            processFileFormat.Add(itemInfo);
                            Task t = Task.Factory.StartNew(() =>
                            {
                                string msg = "";
                                // A false return logs the converter's message and counts the item
                                // as failed.
                                if (!itemInfo.Converter.Convert(itemInfo, ref msg))
                                {
                                    SolnoLiaTech.Helper.LogHelper.WriteLog(msg);
                                    m_ConvertFailList.Add(itemInfo);
                                }
                                // Stops the folder watcher, whether or not the conversion
                                // succeeded.
                                checkToken.Cancel();
                                // After ClearList has cancelled the task, it only removes its own
                                // entry. itemList and processFileFormat are left as they are and
                                // no end-of-batch report is made.
                                if (cts.IsCancellationRequested)
                                {
                                    lock (TaskListLockObj)
                                    {
                                        TaskDictionary.Remove(cts);
                                    }
                                    return;
                                }
                                // ClearList sets Cancel or Wait while a conversion is running, so
                                // such items count as failed. OnEndConvert later leaves Wait items
                                // out of both counts.
                                if (itemInfo.Status == Common.Enums.StatusType.Cancel || itemInfo.Status == Common.Enums.StatusType.Wait)
                                {
                                    m_ConvertFailList.Add(itemInfo);
                                }
                                else if (itemInfo.Error == null && itemInfo.Status != Common.Enums.StatusType.NotPDFPage && itemInfo.Status != Common.Enums.StatusType.Empty)
                                {
                                    // Sets progress to its maximum, so a success always shows a
                                    // full progress bar. A failed item keeps its status.
                                    itemInfo.PersentValue = itemInfo.MaxConvertPages;
                                    itemInfo.Status = Common.Enums.StatusType.Success;
                                }
                                // Frees this item's slot so the loop can start another item.
                                lock (m_LockObject)
                                {
                                    itemList.Remove(itemInfo);
                                }
                                lock (m_LockObject)
                                {
                                    // Only the task that sees both an empty queue and no other
                                    // converting item reports the batch. For example, with
                                    // CpuNumber 2 and three queued items, whichever item finishes
                                    // last calls OnEndConvert once with all three.
                                    if (m_ConvertFileQueue.Count <= 0 && itemList.Count <= 0)
                                    {
                                        // FilePath is taken from the item that finished last.
                                        FilePath = itemInfo.FileConvertPath;
                                        OnEndConvert(false, processFileFormat.ToArray());
                                        processFileFormat.Clear();
                                    }
                                }
                                lock (TaskListLockObj)
                                {
                                    TaskDictionary.Remove(cts);
                                }
                            }, cts.Token);
                            // The entry is registered after the task has started. The task removes
                            // its own entry under this same lock.
                            lock (TaskListLockObj)
                            {
                                TaskDictionary.Add(cts, t);
                            }
                        }
                    }
                }
                Thread.Sleep(200);
            }
        }
        #endregion

        #region 单文件执行
        /// <summary>
        /// Validates every item first and returns at the first invalid one without converting
        /// anything. The whole array is then converted in one task through the first item's
        /// converter.
        /// </summary>
        public void RunForList(Common.Models.ItemInfomation[] itemInfos)
        {
            foreach (var item in itemInfos)
            {
                if (!IsFileInfoVaild(item))
                    return;
            }
            CancellationTokenSource cancelToken = new CancellationTokenSource();
            Task t = Task.Factory.StartNew(() =>
            {
                string dir;
                // All items share the output folder derived from the first item's source folder,
                // using the same SoftName subfolder rule as Run.
                string outputDir = System.IO.Path.GetDirectoryName(itemInfos[0].SourceFilePath);
                if (!outputDir.EndsWith(SolnoLiaTech.Utility.SoftUtility.SoftUtility.SoftInfo.SoftName) && !outputDir.EndsWith((SolnoLiaTech.Utility.SoftUtility.SoftUtility.SoftInfo.SoftName + @"\")))
                    outputDir = System.IO.Path.Combine(outputDir, SolnoLiaTech.Utility.SoftUtility.SoftUtility.SoftInfo.SoftName);
                dir = Common.Models.SystemInfos.Singleton.IsUsedSourcesPath ? outputDir : Common.Models.SystemInfos.Singleton.OutputDir;
                if (!dir.EndsWith(@"\"))
                    dir += @"\";
                // The sizes are summed for a single space check. For example, files of 10 MB and
                // 30 MB give 40 MB, and a warning appears when less than 120 MB is free.
                long fileLength = 0;
                if (itemInfos.Length > 0)
                {
                    foreach (Common.Models.ItemInfomation itemInfo in itemInfos)
                    {
                        itemInfo.Status = Common.Enums.StatusType.Converting;
                        itemInfo.FileConvertPath = dir;
                        fileLength += new System.IO.FileInfo(itemInfo.SourceFilePath).Length;
                    }
                }
                CancellationTokenSource checkToken = new CancellationTokenSource(TimeSpan.FromMinutes(3));
                FileConvertChannel.CheckDirectoryStatus(dir, fileLength, checkToken);
                // This is a second watcher that, like the one CheckDirectoryStatus starts,
                // recreates dir every 50 ms until checkToken is cancelled.
                Task.Factory.StartNew(() =>
                {
                    while (!checkToken.IsCancellationRequested)
                    {
                        if (!System.IO.Directory.Exists(dir))
                            System.IO.Directory.CreateDirectory(dir);
                        Thread.Sleep(50);
                    }
                }, checkToken.Token);
                // IsFinished is cleared before StartConverted, so handlers see a running state.
                IsFinished = false;
                Common.Models.SystemInfos.Singleton.IsFinished = IsFinished;
                StartConverted?.Invoke(this, EventArgs.Empty);
                string msg = "";
                // The first item's converter receives the whole array. Its return value is not
                // used; per-item outcomes are read from Status and Error afterwards.
                itemInfos[0].Converter.Convert(itemInfos, ref msg);
                checkToken.Cancel();
                // A cancelled batch skips failure processing and the end report, and only removes
                // its own entry.
                if (cancelToken.IsCancellationRequested)
                {
                    lock (TaskListLockObj)
                    {
                        TaskDictionary.Remove(cancelToken);
                    }
                    return;
                }
                // ProcessConvertFail must run first: it marks successes and fills the failure list
                // that OnEndConvert counts.
                ProcessConvertFail(itemInfos);
                OnEndConvert(false, itemInfos);
                lock (TaskListLockObj)
                {
                    TaskDictionary.Remove(cancelToken);
                }
            }, cancelToken.Token);
            lock (TaskListLockObj)
            {
                TaskDictionary.Add(cancelToken, t);
            }
        }
        #endregion

        #region Public
        /// <summary>
        /// 添加转换
        /// </summary>
        /// <param name="itemInfos">转换文件对象</param>
        public void AddConvert(params Common.Models.ItemInfomation[] itemInfos)
        {
            // Returns at the first invalid item. Items before it stay queued and later ones are
            // dropped; for example, [a, b with a missing file, c] queues only a.
            foreach (Common.Models.ItemInfomation itemInfo in itemInfos)
            {
                if (!IsFileInfoVaild(itemInfo))
                    return;
                // An item already in the queue, as judged by List.Contains, is not added again and
                // raises no event.
                if (!m_ConvertFileQueue.Contains(itemInfo))
                {
                    m_ConvertFileQueue.Add(itemInfo);
                    // Each newly queued item marks a queued run, clears IsFinished and raises
                    // StartConverted.
                    IsRunForOne = true;
                    IsFinished = false;
                    Common.Models.SystemInfos.Singleton.IsFinished = IsFinished;
                    StartConverted?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// 非会员导出权限
        /// </summary>
        /// <returns></returns>
        public bool ActionForNonmemberAchieve(Common.AbstractConvert convert)
        {
            // With all permissions the method returns true and turns off the stamp, without
            // touching PaymentRequest.
            bool result = true;
            if (SolnoLiaTech.Utility.SoftUtility.SoftUtility.SoftInfo.AllPermissions)
            {
                convert.IsNeedToAddStamp = false;
                return true;
            }
            // PaymentRequest reads FailedNeedToPay while the check runs and is set to NotNeed
            // before the normal return.
            Common.Globals.PaymentRequest = Common.Enums.PaymentRequestEnum.FailedNeedToPay;
            // Any format not listed in either group keeps result true and leaves IsNeedToAddStamp
            // unchanged.
            switch (Common.Models.SystemInfos.Singleton.CurrentConverter)
            {
                case Common.Enums.ConvertFormat.OtherToPdf64:
                case Common.Enums.ConvertFormat.ImageToPdf64:
                case Common.Enums.ConvertFormat.PdfToImage_JPG_64:
                case Common.Enums.ConvertFormat.PdfToImage_TIFF_64:
                case Common.Enums.ConvertFormat.PdfToImage_JPG_64_Sequence:
                case Common.Enums.ConvertFormat.WordToPDF64:
                case Common.Enums.ConvertFormat.ExcelToPDF64:
                case Common.Enums.ConvertFormat.PPTToPDF64:
                case Common.Enums.ConvertFormat.TxtToPDF64:
                case Common.Enums.ConvertFormat.MergePDF64:
                    // In this group the stamp flag is never changed. Only the dialog decides the
                    // result.
                    lock (m_LockObject)
                    {
                        // A cached answer from this queued run is reused. The break leaves the
                        // switch from inside the lock.
                        if (IsRunForOne && RunForOneCheckedValue.ContainsKey("result"))
                        {
                            result = (bool)RunForOneCheckedValue["result"];
                            break;
                        }
                        // Dispatcher.Invoke blocks this thread while the modal dialog is open.
                        // Because the lock is held, parallel conversion tasks wait here and then
                        // read the cached answer, so they see one dialog.
                        System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                        {
                            Dialog.NonmemberTipsWithImage dialog = new Dialog.NonmemberTipsWithImage(true);
                            if (dialog.ShowDialog() != true && !SolnoLiaTech.Utility.SoftUtility.SoftUtility.SoftInfo.AllPermissions)
                                result = false;
                        }));
                        // The answer is cached only during a queued run. RunForList calls get a
                        // fresh dialog each time.
                        if (IsRunForOne && !RunForOneCheckedValue.ContainsKey("result"))
                            RunForOneCheckedValue.Add("result", result);
                    }
                    break;
                case Common.Enums.ConvertFormat.ConvertWordToPDF:
                case Common.Enums.ConvertFormat.ConvertExcelToPDF:
                case Common.Enums.ConvertFormat.ImageMergeToPDF:
                case Common.Enums.ConvertFormat.PdfMergeToPdf:
                case Common.Enums.ConvertFormat.PPtToPdf:
                case Common.Enums.ConvertFormat.PdfSplit:
                case Common.Enums.ConvertFormat.PdfToImage:
                case Common.Enums.ConvertFormat.PdfToSwfConvert:
                case Common.Enums.ConvertFormat.PdfToHtmlConvert:
                case Common.Enums.ConvertFormat.PDFtoWord:
                case Common.Enums.ConvertFormat.PDFToExcel:
                case Common.Enums.ConvertFormat.AddWatermark:
                case Common.Enums.ConvertFormat.AddWatermarkMerged:
                    // This group uses the same dialog-and-cache steps, with a different dialog
                    // argument and no permission recheck inside the callback.
                    lock (m_LockObject)
                    {
                        if (IsRunForOne && RunForOneCheckedValue.ContainsKey("result"))
                        {
                            result = (bool)RunForOneCheckedValue["result"];
                        }
                        else
                        {
                            System.Windows.Application.Current.Dispatcher.Invoke(new Action(() =>
                            {
                                Dialog.NonmemberTipsWithImage dialog = new Dialog.NonmemberTipsWithImage(false);
                                if (dialog.ShowDialog() != true)
                                    result = false;
                            }));
                            if (IsRunForOne && !RunForOneCheckedValue.ContainsKey("result"))
                                RunForOneCheckedValue.Add("result", result);
                        }
                    }
                    // Permission is checked again after the dialog. If it was granted meanwhile,
                    // the export is allowed without a stamp; otherwise the stamp is turned on
                    // whatever the dialog answer was.
                    if (SolnoLiaTech.Utility.SoftUtility.SoftUtility.SoftInfo.AllPermissions)
                    {
                        result = true;
                        convert.IsNeedToAddStamp = false;
                    }
                    else
                        convert.IsNeedToAddStamp = true;
                    break;
            }
            Common.Globals.PaymentRequest = Common.Enums.PaymentRequestEnum.NotNeed;
            return result;
        }

        /// <summary>
        /// 停止转换
        /// </summary>
        public void ClearList(bool isClearAll, bool isClearList = true)
        {
            // With isClearList true, the items in the shared list are reset to Wait and the list
            // is emptied. With false, they are marked Cancel and kept. Running tasks read these
            // statuses after Convert returns.
            lock (Common.Models.SystemInfos.Singleton.CurrentConverterListLock)
            {
                if (isClearList)
                {
                    foreach (Common.Models.ItemInfomation itemInfo in Common.Models.SystemInfos.Singleton.CurrentConverterFileList)
                    {
                        itemInfo.Status = Common.Enums.StatusType.Wait;
                    }
                    Common.Models.SystemInfos.Singleton.CurrentConverterFileList.Clear();
                }
                else
                {
                    foreach (Common.Models.ItemInfomation itemInfo in Common.Models.SystemInfos.Singleton.CurrentConverterFileList)
                    {
                        itemInfo.Status = Common.Enums.StatusType.Cancel;
                    }
                }
            }
            lock (m_LockObject)
            {
                // Emptying the queue means the Run loop takes no further items.
                m_ConvertFileQueue.Clear();
            }
            List<Task> serviceTasks;
            lock (TaskListLockObj)
            {
                // With isClearAll, IsAppExiting is set and the snapshot includes the Run loop's
                // task, so the wait lasts until that loop also ends.
                if (isClearAll)
                {
                    IsAppExiting = true;
                    serviceTasks = TaskDictionary.Values.ToList();
                }
                else
                    serviceTasks = TaskDictionary.Values.Skip(1).ToList();
            }
            if (serviceTasks.Count > 0)
            {
                IsClearTask = true;
                // Every token is cancelled, the constructor's included. Tasks already inside
                // Convert keep going until it returns, and WaitAll waits for them. IsClearTask
                // stays true during that wait.
                foreach (CancellationTokenSource cts in TaskDictionary.Keys)
                {
                    cts.Cancel();
                }
                Task.WaitAll(serviceTasks.ToArray());
                IsClearTask = false;
            }
        }
        #endregion

        #region Private
        /// <summary>
        /// 判断文件数据是否有效
        /// </summary>
        /// <param name="itemInfo">转换文件对象</param>
        /// <returns>数据可用性</returns>
        private bool IsFileInfoVaild(Common.Models.ItemInfomation itemInfo)
        {
            // A missing source file shows a message and rejects the item.
            if (!System.IO.File.Exists(itemInfo.SourceFilePath))
            {
                ShowMessage(itemInfo.SourceFilePath + "文件不存在!");
                return false;
            }
            // Computes the same output folder as Run, without the trailing backslash, and checks
            // that it can be read and written.
            string outputDir = System.IO.Path.GetDirectoryName(itemInfo.SourceFilePath);
            if (!outputDir.EndsWith(SolnoLiaTech.Utility.SoftUtility.SoftUtility.SoftInfo.SoftName) && !outputDir.EndsWith(SolnoLiaTech.Utility.SoftUtility.SoftUtility.SoftInfo.SoftName + @"\"))
                outputDir = System.IO.Path.Combine(outputDir, SolnoLiaTech.Utility.SoftUtility.SoftUtility.SoftInfo.SoftName);
            string dir = Common.Models.SystemInfos.Singleton.IsUsedSourcesPath ? outputDir : Common.Models.SystemInfos.Singleton.OutputDir;
            string msg = "";
            if (!FileConvertChannel.IsDirHaveRight(dir, ref msg))
            {
                ShowMessage(msg);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Error set, Empty, NotPDFPage and Cancel count as failures. Every other status is marked
        /// Success with full progress, and that item's folder becomes FilePath.
        /// </summary>
        private void ProcessConvertFail(params Common.Models.ItemInfomation[] itemList)
        {
            foreach (Common.Models.ItemInfomation itemInfo in itemList)
            {
                if (itemInfo.Error != null || itemInfo.Status == Common.Enums.StatusType.Empty || itemInfo.Status == Common.Enums.StatusType.NotPDFPage || itemInfo.Status == Common.Enums.StatusType.Cancel)
                {
                    m_ConvertFailList.Add(itemInfo);
                }
                else
                {

                    itemInfo.Status = Common.Enums.StatusType.Success;
                    itemInfo.PersentValue = itemInfo.MaxConvertPages;
                    FilePath = itemInfo.FileConvertPath;
                }
            }
        }

        public void OnEndConvert(bool isManul = false, params Common.Models.ItemInfomation[] itemList)
        {
            IsRunForOne = false;
            // Counts ignore items left in Wait by ClearList. convertNum is taken from the batch
            // and failureNum from the shared failure list.
            int convertNum = itemList.Count(x => x.Status != Common.Enums.StatusType.Wait);
            int failureNum = m_ConvertFailList.Count(x => x.Status != Common.Enums.StatusType.Wait);
            RunForOneCheckedValue.Clear();
            // All items failed, for example 3 converted and 3 failed. The failure dialog appears
            // only if at least one failed item is NotPDFPage or Cancel, and this branch does not
            // check isManul.
            if (convertNum == failureNum && failureNum > 0)
            {
                if (m_ConvertFailList.Any(x => x.Status == Common.Enums.StatusType.NotPDFPage || x.Status == Common.Enums.StatusType.Cancel))
                {
                    SolnoLiaTech.Utility.SoftUtility.SoftUtility.Dispatcher.Invoke(new Action(() =>
                    {
                        if (SolnoLiaTech.Dialogs.DlgMessageEx.OkCancel("导出失败!", "提示", false, true, "联系客服", "取消", true))
                            SolnoLiaTech.Utility.SoftUtility.SoftUtility.CustomerService();
                    }));
                }
            }
            else if (convertNum > 0 && failureNum == 0)
            {
                // A fully successful batch shows the success dialog unless the end was manual or
                // the app is exiting.
                if (!isManul && !IsAppExiting)
                {
                    SolnoLiaTech.Utility.SoftUtility.SoftUtility.Dispatcher.Invoke(new Action(() =>
                    {
                        if (SolnoLiaTech.Dialogs.DlgMessageEx.OkCancel("导出成功!", "提示", true, false, "前往导出位置", "", true, IsClosingVisible: true))
                        {
                            // GetDirectoryName of a folder path ending in a backslash returns that
                            // folder. Either existing file or folder opens Explorer; the not-found
                            // messages are reached only when neither exists.
                            var directory = System.IO.Path.GetDirectoryName(FilePath);
                            if (System.IO.File.Exists(FilePath) || System.IO.Directory.Exists(directory) || System.IO.Directory.Exists(FilePath))
                                SolnoLiaTech.Utility.General.GeneralUtility.OpenFolderAndSelectFile(FilePath);
                            else
                            {
                                if (System.IO.Directory.Exists(directory))
                                    SolnoLiaTech.Dialogs.DlgMessage.OkCancel("该目录不存在" + Environment.NewLine + directory, "提示", "", true, "确定", "取消");
                                else if (!System.IO.File.Exists(FilePath))
                                    SolnoLiaTech.Dialogs.DlgMessage.OkCancel("该文件不存在" + Environment.NewLine + FilePath, "提示", "", true, "确定", "取消");
                            }
                        }
                    }));
                }
            }
            else if (convertNum > 0 && failureNum > 0 && !isManul && !IsAppExiting)
            {
                // A mixed result, for example 5 converted and 2 failed, shows a two-line message
                // built from Runs with the counts 3 and 2.
                SolnoLiaTech.Utility.SoftUtility.SoftUtility.Dispatcher.Invoke(new Action(() =>
                {
                    SolnoLiaTech.Dialogs.DlgMessageEx dialog = new SolnoLiaTech.Dialogs.DlgMessageEx();
                    List<System.Windows.Documents.Inline> contents = new List<System.Windows.Documents.Inline>();
                    System.Windows.Documents.Run runCaption = new System.Windows.Documents.Run("导出成功!" + Environment.NewLine) { FontSize = 14 };
                    System.Windows.Documents.Run runContent = new System.Windows.Documents.Run(string.Format("成功{0}个,失败{1}个", convertNum - failureNum, failureNum)) { Foreground = new System.Windows.Media.BrushConverter().ConvertFromString("#DDDDDD") as System.Windows.Media.Brush };
                    contents.Add(runCaption);
                    contents.Add(runContent);
                    dialog.SetInitValue("提示", contents, "前往导出位置", "", false, true, true, IsClosingVisible: true);
                    
                    if (dialog.ShowDialog() == true)
                    {
                        var directory = System.IO.Path.GetDirectoryName(FilePath);
                        if (System.IO.File.Exists(FilePath) || System.IO.Directory.Exists(directory) || System.IO.Directory.Exists(FilePath))
                            SolnoLiaTech.Utility.General.GeneralUtility.OpenFolderAndSelectFile(FilePath);
                        else
                        {
                            if (System.IO.Directory.Exists(directory))
                                SolnoLiaTech.Dialogs.DlgMessage.OkCancel("该目录不存在" + Environment.NewLine + directory, "提示", "", true, "确定", "取消");
                            else if (!System.IO.File.Exists(FilePath))
                                SolnoLiaTech.Dialogs.DlgMessage.OkCancel("该文件不存在" + Environment.NewLine + FilePath, "提示", "", true, "确定", "取消");
                        }
                    }
                }));
            }
            if (m_ConvertFailList.Any(x => x.Error != null))
            {
                if (!isManul && !IsAppExiting)
                {
                    string error = "";
                    foreach (Common.Models.ItemInfomation itemInfo in m_ConvertFailList)
                    {
                        if (itemInfo.Error != null)
                        {
                            // Error messages are compared in lower case. A message containing the
                            // file-in-use text is replaced with a short Chinese notice; any other
                            // message is shown as it is.
                            string message = itemInfo.Error.Message.ToLower().Contains("the process cannot access the file") ? "文件被占用，转换失败" : itemInfo.Error.Message;
                            error += "失败文件:" + itemInfo.SourceFilePath + Environment.NewLine + message + Environment.NewLine;
                        }
                    }
                    SolnoLiaTech.Utility.SoftUtility.SoftUtility.Dispatcher.Invoke(new Action(() =>
                    {
                        SolnoLiaTech.Dialogs.DlgMessage.OkCancel(error, "提示", "", false, "确定", "取消");
                    }));
                }
            }
            // Items that finished as Success or NotPDFPage are unchecked. A PdfStamp converter is
            // replaced by a new default instance, and cancelled items are unchecked with progress
            // reset to 0.
            lock (Common.Models.SystemInfos.Singleton.CurrentConverterListLock)
            {
                foreach (Common.Models.ItemInfomation itemInfo in Common.Models.SystemInfos.Singleton.CurrentConverterFileList)
                {
                    if (itemInfo.Status == Common.Enums.StatusType.Success || itemInfo.Status == Common.Enums.StatusType.NotPDFPage)
                    {
                        itemInfo.ItemIsChecked = false;
                        if (itemInfo.Converter is Common.Converters.PdfStamp)
                            itemInfo.Converter = new Common.Converters.PdfStamp();
                    }
                    else if (itemInfo.Status == Common.Enums.StatusType.Cancel)
                    {
                        itemInfo.ItemIsChecked = false;
                        itemInfo.PersentValue = 0;
                    }
                }
            }
            // IsFinished is set before EndConverted fires. The failure list is cleared last, so it
            // is still filled while handlers run.
            IsFinished = true;
            Common.Models.SystemInfos.Singleton.IsFinished = IsFinished;
            EndConverted?.Invoke(isManul, EventArgs.Empty);
            m_ConvertFailList.Clear();
        }

        /// <summary>
        /// 对话框打开
        /// </summary>
        public void OnDialogOpened()
        {
            DialogOpened?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// 对话框关闭
        /// </summary>
        public void OnDialogClosed()
        {
            DialogClosed?.Invoke(this, EventArgs.Empty);
        }

        public void OnChangedConverter(Common.Enums.ConvertFormat converter)
        {
            ChangedConverter(converter.ToString());
        }

        public void OnAddFiles(string[] filePaths)
        {
            AddFiles(filePaths);
        }

        /// <summary>
        /// Creates one PageFileList per format on first request and returns that same cached
        /// instance afterwards.
        /// </summary>
        public PageFileList GetPage(Common.Enums.ConvertFormat convertFormat)
        {
            if (!m_PageList.TryGetValue(convertFormat, out PageFileList result))
            {
                result = new PageFileList(convertFormat);
                m_PageList.Add(convertFormat, result);
            }
            return result;
        }

        /// <summary>
        /// isShowCancel is passed to the dialog call as its fourth argument, and the call's result
        /// is returned.
        /// </summary>
        public static bool ShowMessage(string msg, bool isShowCancel = false)
        {
            if (isShowCancel)
                return SolnoLiaTech.Dialogs.DlgMessage.OkCancel(msg, "提示", "", true, "确定", "取消");
            else
                return SolnoLiaTech.Dialogs.DlgMessage.OkCancel(msg, "提示", "", false, "确定", "取消");
        }

        /// <summary>
        /// Returns the path itself if it is a file. For a folder it returns the folder's own files,
        /// then each subfolder's files recursively, depth-first. A path that does not exist gives
        /// an empty list.
        /// </summary>
        public static List<string> GetAllFiles(string filePath)
        {
            List<string> result = new List<string>();
            if (System.IO.File.Exists(filePath))
                result.Add(filePath);
            if (System.IO.Directory.Exists(filePath))
            {
                result.AddRange(System.IO.Directory.GetFiles(filePath));
                foreach (string item in System.IO.Directory.GetDirectories(filePath))
                {
                    var files = GetAllFiles(item);

                    result.AddRange(files.ToArray());
                }
            }
            return result;
        }



        /// <summary>
        /// Warns when three times the given size exceeds the free space on the output drive or on
        /// the temp drive. The temp warning is skipped when both drives share a root. For example,
        /// a 2 GB input needs 6 GB free.
        /// </summary>
        public static void CheckDirectoryStatus(string folderPath, long fileLength, CancellationTokenSource token = null)
        {
            string outputRoot = System.IO.Path.GetPathRoot(folderPath);
            string tempRoot = System.IO.Path.GetPathRoot(System.IO.Path.GetTempPath());
            var outputRootSpace = SolnoLiaTech.Utility.General.GeneralUtility.GetHardDiskFreeSpace(outputRoot);
            var tempRootSpace = SolnoLiaTech.Utility.General.GeneralUtility.GetHardDiskFreeSpace(tempRoot);
            SolnoLiaTech.Utility.SoftUtility.SoftUtility.Dispatcher.Invoke(new Action(() =>
            {
                if (fileLength * 3 > outputRootSpace)
                    ShowMessage(outputRoot + "中的剩余空间不足,可能会导致转换失败!");
                if (fileLength * 3 > tempRootSpace && tempRoot != outputRoot)
                    ShowMessage(tempRoot + "中的剩余空间不足,可能会导致转换失败!");
            }));
            // With a token, a background task recreates folderPath every 50 ms until the token is
            // cancelled.
            if (token != null)
                Task.Factory.StartNew(() =>
                {
                    while (!token.IsCancellationRequested)
                    {
                        if (!System.IO.Directory.Exists(folderPath))
                            System.IO.Directory.CreateDirectory(folderPath);
                        Thread.Sleep(50);
                    }
                }, token.Token);
        }

        /// <summary>
        /// Checks read access by listing the folder, or by creating it when it is missing. Write
        /// access is then checked by writing and deleting test.txt. A folder created only for this
        /// check is deleted again, and each failed step sets err and returns false.
        /// </summary>
        public static bool IsDirHaveRight(string path, ref string err)
        {
            bool isDirCreated = false;
            try
            {
                if (!System.IO.Directory.Exists(path))
                {
                    isDirCreated = true;
                    System.IO.Directory.CreateDirectory(path);
                }
                else
                    System.IO.Directory.GetFiles(path);
            }
            catch
            {
                err = "当前路径：" + path + "无读取权限，请检查!";
                return false;
            }
            try
            {
                string tempFilePath = path + "\\test.txt";
                System.IO.File.WriteAllText(tempFilePath, "test");
                System.IO.File.Delete(tempFilePath);
                if (isDirCreated)
                    System.IO.Directory.Delete(path);
            }
            catch
            {
                err = "当前路径：" + path + "无写入权限，请检查!";
                return false;
            }
            return true;
        }
        #endregion
    }
}
