/*
 * The main window connects itself to the FileConvertChannel singleton's events, so conversion
 * logic can drive the UI without referencing it. It forwards file add and clear actions to
 * whichever PageFileList is current. Every way of picking a converter (left-panel radio buttons,
 * start-page buttons through ConverterChangedCommand, the channel's ChangedConverter event, or
 * QuickEntryJump called from script) ends by checking a radio button, whose Checked handler opens
 * the right group, fetches the page, records the format in SystemInfos and navigates frmPage. It
 * also builds click and membership-request analytics records from the current SystemInfos
 * settings.
 */
using NetMiniblink;
using SolnoLiaTech.Dialogs;
using SolnoLiaTech.Enums;
using SolnoLiaTech.Helper;
using SolnoLiaTech.Model;
using PDFConvert.Common;
using PDFConvert.Common.Enums;
using PDFConvert.Common.Models;
using SolnoLiaTech.Utility.General;
using PDFConvert.Model;
using PDFConvert.Conversions;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using SolnoLiaTech.Utility.SoftUtility;
using System.Windows.Media.Animation;
using SolnoLiaTech.UserControls;
using System.Windows.Navigation;
using ImagesButton = SolnoLiaTech.UserControls.ImagesButton;

namespace PDFConvert
{
    /// <summary>
    /// WinMain.xaml 的交互逻辑
    /// </summary>
    public partial class WinMain : Window
    {
        #region <-- Define -->
        //缓存待转换项
        private ObservableCollection<ItemInfomation> m_ConvertList = new ObservableCollection<ItemInfomation>();
        private object m_LockObject = new object();
        private bool m_IsLoaded;
        /// <summary>
        /// Set only inside Dispatcher.Invoke by the start and end conversion handlers; while true,
        /// Converter_Checked refuses converter switches.
        /// </summary>
        private bool m_IsConverting;
        /// <summary>
        /// Assigned only in Converter_Checked, so AddFiles and the add, folder and clear handlers
        /// need a converter to have been selected first.
        /// </summary>
        private PageFileList m_CurrentPage;
        /// <summary>
        /// Takes a string parameter: "Return" shows the start page, and any other value is looked
        /// up as a radio button name in leftPanel.
        /// </summary>
        public ICommand ConverterChangedCommand;

        #endregion

        /// <summary>
        /// Remembers the last radio button whose selection was accepted. It is re-checked when a
        /// switch is refused during conversion, and its group panel is collapsed when a different
        /// group is chosen.
        /// </summary>
        private ImagesRadioButton m_LastSelectConverter;

        /// <summary>
        /// Constructor
        /// </summary>
        public WinMain()
        {
            InitializeComponent();
            // The command has to exist before InitUI runs, because InitUI assigns it to the
            // start-page buttons.
            ConverterChangedCommand = new Commands<string>(ConverterChanged);
            Loaded += WinMain_Loaded;
            ContentRendered += WinMain_ContentRendered;
            Closed += WinMain_Closed;
            Closing += WinMain_Closing;
            // Analytics requests raised anywhere through Globals, and upgrade notices from the
            // user-action publisher, are both routed to this window.
            Globals.SendBuriedCode += SendBuriedCode;
            SoftUtility.ActionPublisher.UserActionEnd += UserUpgradeInfo;

            FileConvertChannel.Singleton.MainWindow = this;
            // Copies the channel's nonmember handler into SystemInfos, so both singletons share
            // one action.
            SystemInfos.Singleton.ActionForNonmemberAchieve = FileConvertChannel.Singleton.ActionForNonmemberAchieve;
            //此处注入事件，是为了界面与逻辑之间无耦合。
            //这样当逻辑运动时，如果发生某一个动作，可以通知到界面去相应。
            FileConvertChannel.Singleton.DialogClosed += Singleton_DialogClosed;
            FileConvertChannel.Singleton.DialogOpened += Singleton_DialogOpened;
            FileConvertChannel.Singleton.StartConverted += Singleton_StartConverted;
            FileConvertChannel.Singleton.EndConverted += Singleton_EndConverted;
            // ConverterChanged is reused here, so the logic side can switch converters by name
            // exactly as a start-page button does.
            FileConvertChannel.Singleton.ChangedConverter += ConverterChanged;
            FileConvertChannel.Singleton.AddFiles += AddFiles;
            InitUI();
            Globals.IsAppLoaded = true;
        }

        private void WinMain_ContentRendered(object sender, EventArgs e)
        {
            // Once the content has rendered, the invitation dialog is shown to users without full
            // permissions who are not on their first use. PaymentRequest is set only while the
            // modal dialog is open, so an upgrade reported in that window is attributed to the
            // startup invitation. It is then reset to NoAssign.
            if (!SoftUtility.SoftInfo.AllPermissions && !SoftUtility.SoftInfo.IsFirstUsed)
            {
                Globals.PaymentRequest = PaymentRequestEnum.InvitationStartUp;
                new Dialog.MemberInvitation().ShowDialog();
                Globals.PaymentRequest = PaymentRequestEnum.NoAssign;
            }
        }

        private void WinMain_Closing(object? sender, CancelEventArgs e)
        {
            // Ask returning false means the user declined, and setting e.Cancel keeps the window
            // open, so none of the cleanup below runs.
            if (!DlgMessage.Ask("是否关闭软件", "提示", "", "确定", "取消", true))
            {
                //如果返回false就会取消，按关闭按钮窗口不会退出
                e.Cancel = true;
                return;
            }
            //关闭前保存配置
            SystemInfos.Singleton.SaveConfig();
            // The channel lists are cleared before the temp files are deleted.
            FileConvertChannel.Singleton.ClearList(true,true);
            foreach (string file in Globals.TempFileList)
            {
                // Each deletion has its own try, so one failure does not stop the remaining files
                // from being removed, and failures are silently ignored.
                try
                {
                    if (File.Exists(file))
                    {
                        File.Delete(file);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        private void InitUI()
        {
            DataContext = SystemInfos.Singleton;
            SoftUtility.ResetDispatcher();
            try
            {
                // Collects the ImagesButtons found under StartPage. ReturnButton is added
                // explicitly so that it is wired to the same command.
                var btnList = WpfUiHelper.FindVisualChild<ImagesButton>(StartPage);
                btnList.Add(ReturnButton);
                foreach (ImagesButton btn in btnList)
                {
                    btn.Command = ConverterChangedCommand;
                }
                IEnumerable<Border> borderList = WpfUiHelper.FindVisualChild<Border>(AniGrid);
                foreach (Border border in borderList)
                {
                    // Clones are taken per border because each copy gets its own target. Sharing
                    // one storyboard would leave every trigger animating the last button assigned.
                    Storyboard? aniEnter = (AniGrid.FindResource("AniEnter") as Storyboard)?.Clone();
                    Storyboard? aniExit = (AniGrid.FindResource("AniExit") as Storyboard)?.Clone();
                    EventTrigger enter =new EventTrigger(MouseEnterEvent);
                    EventTrigger exit = new EventTrigger(MouseLeaveEvent);
                    ImagesButton? targetChild = border.Child as ImagesButton;
                    // Borders whose child is not an ImagesButton, or a missing storyboard
                    // resource, are skipped without any hover animation.
                    if(targetChild!=null && aniEnter!=null && aniExit!=null)
                    {
                        aniEnter.SetValue(Storyboard.TargetProperty, targetChild);
                        aniExit.SetValue(Storyboard.TargetProperty, targetChild);
                        BeginStoryboard aniEnterStart = new BeginStoryboard { Storyboard = aniEnter };
                        BeginStoryboard aniExitStart = new BeginStoryboard { Storyboard = aniExit };
                        enter.Actions.Add(aniEnterStart);
                        exit.Actions.Add(aniExitStart);
                        border.Triggers.Add(enter);
                        border.Triggers.Add(exit);
                    }
                }
            }
            catch
            {
                // Any failure in wiring leaves whatever triggers were already added, and just
                // reassigns the DataContext that was set above.
                DataContext = SystemInfos.Singleton;
            }
        }

        private void WinMain_Closed(object sender, EventArgs e)
        {
            // Flags the channel as exiting before the preview folder is removed and the
            // application shuts down.
            FileConvertChannel.Singleton.IsAppExiting = true;
            //删除预览根目录
            if (Directory.Exists(Path.Combine(ConfigHelper.ConfigPathFolder, "PreviewImage\\")))
            {
                Directory.Delete(Path.Combine(ConfigHelper.ConfigPathFolder, "PreviewImage\\"), true);
            }
            Application.Current.Shutdown();
        }

        private void Singleton_DialogOpened(object sender, EventArgs e)
        {
            // markLayer acts as an overlay shown while any channel dialog is open, and the
            // DialogClosed handler below hides it again.
            markLayer.Visibility = Visibility.Visible;
        }

        private void Singleton_DialogClosed(object sender, EventArgs e)
        {
            markLayer.Visibility = Visibility.Collapsed;
        }

        private void WinMain_Loaded(object sender, RoutedEventArgs e)
        {
            m_IsLoaded = true;
        }

        private void Singleton_EndConverted(object sender, EventArgs e)
        {
            // The event is ignored unless the channel reports IsFinished, so the panels stay
            // locked until the whole run is over.
            if (!FileConvertChannel.Singleton.IsFinished)
            {
                return;
            }
            // Invoke marshals the change onto the UI thread synchronously, because the conversion
            // events may be raised from another thread.
            Dispatcher.Invoke(() =>
            {
                SetExpanderEnabled(true);
                m_IsConverting = false;
            });
        }

        private void Singleton_StartConverted(object sender, EventArgs e)
        {
            Dispatcher.Invoke(()=>
            {
                SetExpanderEnabled(false);
                m_IsConverting = true;
            });
        }

        public void AddFiles(string[] filePaths)
        {
            // Called through the channel's AddFiles event; the files go to the page of the
            // currently selected converter.
            m_CurrentPage.AddFiles(filePaths);
        }

        private void SetExpanderEnabled(bool isEnabled)
        {
            leftPanel.IsEnabled = isEnabled;
            AddArea.IsEnabled = isEnabled;
        }
        /// <summary>
        /// 添加文件
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BtnAddFile_Click(object sender, RoutedEventArgs e)
        {
            m_CurrentPage.BtnAddFile_Click(sender, e);
        }

        private void BtnAddFolder_Click(object sender, RoutedEventArgs e)
        {
            
            m_CurrentPage.BtnAddFolder_Click(sender, e);
        }
        private void BtnClear_Click(object sender, RoutedEventArgs e)
        {
            m_CurrentPage.BtnClear_Click(sender, e);
        }
        private void PDF_ImagesButton_Click(object sender, RoutedEventArgs e)
        {
            URLHelper.OpenURL("https://www.converter-suite.example/pdfbianji");
        }
        private void OCR_ImagesButton_Click(object sender, RoutedEventArgs e)
        {
            URLHelper.OpenURL("https://www.converter-suite.example/ocr");
        }

        private void Converter_Checked(object sender, RoutedEventArgs e)
        {
            ImagesRadioButton? radio = sender as ImagesRadioButton;
            if (radio == null)
            {
                return;
            }
            // During a conversion the previous radio button is re-checked, which undoes the user's
            // click and leaves the current page untouched.
            if (m_IsConverting)
            {
                if (m_LastSelectConverter != null)
                {
                    m_LastSelectConverter.IsChecked = true;
                }
                return;
            }
            //先切换类型
            StackPanel? parent = radio.Parent as StackPanel;
            // Walks up through StackPanel ancestors until it reaches one of the five named group
            // panels. This relies on every converter radio button being nested in StackPanels
            // under such a group.
            while (true)
            {
                bool result=false;
                switch (parent?.Name)
                {
                    case "PDFConverter":
                    case "ConverterToPDF":
                    case "PDFOperating":
                    case "DocumentConverter":
                    case "OtherDocumentConverter":
                        result=true;
                        break;
                }
                if (result)
                {
                    break;
                }
                parent = parent?.Parent as StackPanel;
            }
            // Expands the group containing the new selection.
            parent.Visibility =Visibility.Visible;
            if (m_LastSelectConverter != null)
            {
                StackPanel lastParent = m_LastSelectConverter.Parent as StackPanel;
                while (true)
                {
                    bool result = false;
                    switch (lastParent?.Name)
                    {
                        case "PDFConverter":
                        case "ConverterToPDF":
                        case "PDFOperating":
                        case "DocumentConverter":
                        case "OtherDocumentConverter":
                            result = true;
                            break;
                    }
                    if (result)
                    {
                        break;
                    }
                    lastParent = lastParent?.Parent as StackPanel;
                }
                // The old group is collapsed only when it differs, so choosing another converter
                // in the same group keeps that group open.
                if (lastParent != parent)
                {
                    lastParent.Visibility = Visibility.Collapsed;
                }
            }
            // The radio button's Tag must hold a ConvertFormat member name, for example
            // "PDF2Word"; any other text makes Enum.Parse throw.
            ConvertFormat format = (ConvertFormat)Enum.Parse(typeof(ConvertFormat), radio.Tag.ToString());
            m_CurrentPage = FileConvertChannel.Singleton.GetPage(format);
            //设置当前转换类
            SystemInfos.Singleton.CurrentConverter = format;

            //记录
            m_LastSelectConverter = radio;
            // Navigating to the page object triggers LoadCompleted, which hands the page the
            // frame's DataContext.
            frmPage.Navigate(m_CurrentPage);
        }

        private void ConverterChanged(string param)
        {
            // "Return" only brings back the start page, leaving the current converter and page
            // unchanged.
            if(param== "Return")
            {
                StartPage.Visibility = Visibility.Visible;
                return;
            }
            // Checking the radio button runs Converter_Checked only if it was unchecked. Choosing
            // the already selected converter just hides the start page.
            if (leftPanel.FindName(param) is ImagesRadioButton radio)//价格表界面选中上方按钮功能时 修改对应界面值
            {
                radio.IsChecked =true;
            }
            StartPage.Visibility=Visibility.Collapsed;
        }

        private void FrmPage_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // WPF does not pass a Frame's DataContext to its navigated content, so this handler
            // and LoadCompleted copy it across by hand.
            if (!(frmPage.Content is FrameworkElement page))
            {
                return;
            }
            page.DataContext = frmPage.DataContext;
        }

        private void FrmPage_LoadCompleted(object sender, NavigationEventArgs e)
        {
            if (!(frmPage.Content is FrameworkElement target))
            {
                return;
            }
            target.DataContext = frmPage.DataContext;
        }

        [JsFunc]
        public string QuickEntryJump(string json)
        {
            var quickEnterModel = GeneralUtility.JsonDeserialize<QuickEnterModel>(json);
            if(leftPanel.FindName(quickEnterModel!.GetMoudleName()) is ImagesRadioButton radio)
            {
                quickEnterModel.CheckedFirstOpen();
                radio.IsChecked = true;
                StartPage.Visibility = Visibility.Collapsed;
                return "跳转成功";
            }
            return "传递的跳转类型错误";
        }


        //数据采集代码上传
        /// <summary>
        /// 获得按键的数据收集类
        /// </summary>
        /// <param name="buttonName"></param>
        /// <returns></returns>
        public DataCollectionModel GetDataCollectionModelWithClick(string buttonName)
        {
            DataCollectionModel builer = new DataCollectionModel(DataCollectionLogTypeEnum.行为事件, DataCollectionLogContentTypeEnum.点击);
            ClickDataExtDataModel extData = new ClickDataExtDataModel()
            {
                function_module = SystemInfos.Singleton.CurrentConverter.GetDescriptionByEnum()
            };
            // export_format depends on the converter type. Document conversions use SystemInfos'
            // document extension. Image conversions prefix a dot to the lowercased image format,
            // so "PNG" becomes ".png". All other converters send an empty string.
            switch (SystemInfos.Singleton.CurrentConverter)
            {
                case ConvertFormat.PDF2Word:
                case ConvertFormat.PDF2Excel:
                case ConvertFormat.PDF2PPT:
                case ConvertFormat.ConvertToWord2007:
                case ConvertFormat.ConvertToPPT2007:
                case ConvertFormat.ConvertToExcel2007:
                case ConvertFormat.WordToExcel2007:
                case ConvertFormat.WordToPPT2007:
                case ConvertFormat.ExcelToWord2007:
                case ConvertFormat.PPTToExcel2007:
                case ConvertFormat.ExcelToPPT2007:
                    extData.export_format = SystemInfos.Singleton.GetDocumentExt();
                    break;
                case ConvertFormat.ExcelToImage:
                case ConvertFormat.PDF2Image:
                case ConvertFormat.ImageToPDF:
                    extData.export_format ="."+ SystemInfos.Singleton.ImagesOutputFormat.ToLower();
                    break;
                default:
                    extData.export_format ="";
                    break;
            }
            // The extra fields below are filled only for the converter they describe, and stay
            // unset for every other format.
            if(SystemInfos.Singleton.CurrentConverter==ConvertFormat.PDF2Word)
            {
                extData.output_mode = SystemInfos.Singleton.IsQuavaLiofEditMode ? "易于编辑" : "保持排版";
            }
            if (SystemInfos.Singleton.CurrentConverter == ConvertFormat.ImageToPDF)
            {
                extData.output_quality =SystemInfos.Singleton.ImagesQuality.GetDescriptionByEnum();
            }
            if (SystemInfos.Singleton.CurrentConverter == ConvertFormat.PDFFile)
            {
                extData.export_mode = SystemInfos.Singleton.PageExtractionOutputMethod.GetDescriptionByEnum();
            }
            if (SystemInfos.Singleton.CurrentConverter == ConvertFormat.PDFCut)
            {
                extData.split_mode =SystemInfos.Singleton.IsPDFSplitByPage? "页数分割" : "自定义分割";
            }
            // The button name comes from the caller, typically the first argument passed through
            // SendBuriedCode.
            builer.log_content.ext_data = extData;
            builer.log_content.button = buttonName;
            return builer;
        }

        /// <summary>
        /// 获得付款请求的数据收集类
        /// </summary>
        /// <returns></returns>
        public DataCollectionModel GetDataCollectionModelWithBuy(PaymentRequestEnum position)
        {
            DataCollectionModel builder = new DataCollectionModel(DataCollectionLogTypeEnum.行为事件, DataCollectionLogContentTypeEnum.会员开通请求);
            PaymentRequestDataExtDataModel extData = new PaymentRequestDataExtDataModel()
            {
                function_module = SystemInfos.Singleton.CurrentConverter.GetDescriptionByEnum(),
                trigger_position = position.GetDescriptionByEnum(),
            };
            builder.log_content.button = "开通会员";
            // Only the invitation and trial-limit positions name a window; any other position
            // leaves window unset.
            switch (position)
            {
                case PaymentRequestEnum.InvitationStartUp:
                    builder.log_content.window = "会员邀请弹窗";
                    break;
                case PaymentRequestEnum.NonmemberAchieve:
                    builder.log_content.window = "试用限制弹窗";
                    break;
                default:
                    break;
            }
            builder.log_content.ext_data = extData;
            return builder;
        }

        /// <summary>
        /// args[0] must be a string for clicks and a PaymentRequestEnum for membership requests, or
        /// the cast throws. Other log types build no record, so nothing is pushed.
        /// </summary>
        public void SendBuriedCode(DataCollectionLogContentTypeEnum type, List<object> args)
        {
            DataCollectionModel? builer = null;
            switch (type)
            {
                case DataCollectionLogContentTypeEnum.点击:
                    builer =GetDataCollectionModelWithClick((string)args[0]);
                    break;
                case DataCollectionLogContentTypeEnum.会员开通请求:
                    builer = GetDataCollectionModelWithBuy((PaymentRequestEnum)args[0]);
                    break;
            }
            if (builer != null)
            {
                SoftUtility.BehaviorLoger.DataPush(builer);
            }
        }

        /// <summary>
        /// 后端事件推送
        /// 告知发生会员开通动作
        /// </summary>
        /// <param name="type"></param>
        public void UserUpgradeInfo(UserActionsEnum type)
        {
            switch (type)
            {
                case UserActionsEnum.Upgrade:
                    // Reports the position stored in Globals.PaymentRequest, such as
                    // InvitationStartUp while the startup dialog is open. Resetting it afterwards
                    // keeps a later upgrade from being attributed to the same position.
                    Globals.OnSendBuriedCode(DataCollectionLogContentTypeEnum.会员开通请求,new List<object>() { Globals.PaymentRequest });
                    Globals.PaymentRequest = PaymentRequestEnum.NoAssign;
                    break;
                default:
                    break;
            }
        }

    }
}
