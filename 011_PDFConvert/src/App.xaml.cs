/*
 * Startup runs a single-instance check through a named mutex, hooks logging for unhandled
 * exceptions, and initialises software authorisation data. The first instance starts licence setup
 * in the background and then either exits or shows the main window, depending on the authorisation
 * result. A later instance brings earlier copies from the same executable path to the front and
 * exits. OldWindow wraps a raw window handle so it can be passed where Windows Forms expects an
 * IWin32Window.
 */
using SolnoLiaTech.Helper;
using SolnoLiaTech.Utility.General;
using SolnoLiaTech.Utility.SoftUtility;
using PDFConvert.Common.Licence;
using PDFConvert.View;
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;

namespace PDFConvert
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        private Mutex mutex;

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // Both handlers only write the full exception text to the log; UI-thread exceptions
            // and exceptions from other threads are covered separately.
            Current.DispatcherUnhandledException += new DispatcherUnhandledExceptionEventHandler(Current_DispatcherUnhandledException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
            // With explicit shutdown, closing WinMain does not end the application on its own;
            // only an explicit Shutdown or Environment.Exit does.
            Current.ShutdownMode = ShutdownMode.OnExplicitShutdown;
            Process currentProcess = Process.GetCurrentProcess();
            // createdNew is true only for the first copy, which then owns the mutex. The field keeps it
            // alive for the life of the process. A renamed executable gets a different mutex name.
            mutex = new Mutex(true, currentProcess.ProcessName + ".exe", out bool createdNew);
            // 加载软件授权验证信息
            var info = new SoftInfoModel("金舟PDF转换器", "QuaveNia",
                PDFConvert.Properties.Resources.logo_40.ToImageSource(), "v 6.7.7.0", "677",
                "200", "YOUR_APP_ID", "https://www.pdf-vendor.example/pdfzhuanhuan")
            {
                SourceSysKey = "jz_trans_pdf",
                SourceSysValue = "YOUR_SOURCE_SYS_SECRET"
            };
            // Init runs for every launch, but its result is checked only by the first instance.
            bool result = SoftUtility.Init(info, true);
            //更改商业证书
            if (createdNew)
            {
                // Licence setup is not awaited, so it runs while WinMain is created and shown.
                Task.Factory.StartNew(() => { LicenceHelper.InitPDFLicence(); });
                //没有用户信息退出软件
                if (!result)
                {
                    Environment.Exit(0);
                }
                else
                {
                    new WinMain().Show();
                }
            }
            else
            {
                //程序已经运行
                Process[] processes = Process.GetProcessesByName(currentProcess.ProcessName);
                //遍历与当前进程名称相同的进程列表
                foreach (Process process in processes)
                {
                    //如果实例已经存在则置前
                    if (process.Id != currentProcess.Id)
                    {
                        //判断进程是否来自同一文件夹
                        if (process.MainModule?.FileName == currentProcess.MainModule?.FileName)
                        {
                            // Only other processes started from the same executable file are
                            // raised; copies running from another folder are left alone.
                            Win32.ShowWindowAsync(process.MainWindowHandle, 1);
                            Win32.SetForegroundWindow(process.MainWindowHandle);
                        }
                    }
                }
                Environment.Exit(0);
            }
        }
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            LogHelper.WriteLog(e.ExceptionObject.ToString(), true);
        }

        private void Current_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            LogHelper.WriteLog(e.Exception.ToString(), true);
        }
    }

    public class OldWindow : System.Windows.Forms.IWin32Window
    {
        private IntPtr _handle;
        public OldWindow(IntPtr handle) { _handle = handle; }

        #region IWin32Window 成员
        /// <summary>
        /// As an explicit interface member, Handle is reachable only through an IWin32Window
        /// reference.
        /// </summary>
        IntPtr System.Windows.Forms.IWin32Window.Handle
        {
            get { return _handle; }
        }
        #endregion
    }
}
