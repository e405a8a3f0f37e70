/*
 * Backs the PDF stamp dialog. Each change to a stamp setting rebuilds a PdfStamp and queues it,
 * and a background loop started by the constructor takes the newest queued stamp. The loop applies
 * it to a copy of the first item's PDF, renders the result to an image and shows it as
 * PreviewImage. The queue and the in-progress list are shared between the UI thread and worker
 * tasks under LockObject, and a newer request cancels the running preview through
 * AddStampTaskCancel. Confirming stops the loop, gives the final stamp to every item and hands
 * them to FileConvertChannel before closing the dialog.
 */
using SolnoLiaTech.Helper;
using SolnoLiaTech.Model;
using SolnoLiaTech.Utility.General;
using SolnoLiaTech.Utility.SoftUtility;
using SolnoLiaTech.UserControls;
using PDFConvert.Common;
using PDFConvert.Common.Converters;
using PDFConvert.Common.Enums;
using PDFConvert.Common.Helper;
using PDFConvert.Common.Models;
using PDFConvert.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Media;
using Application = System.Windows.Application;

namespace PDFConvert.Dialog
{
    public class DlgPdfStampViewModel : ViewModelBase
    {

        public string TextStamp { get => textStamp; set => this.SetProperty(ref textStamp, value); }
        private string textStamp;
        public System.Drawing.Bitmap ImageStamp { get => imageStamp; set => this.SetProperty(ref imageStamp, value); }
        private System.Drawing.Bitmap imageStamp;

        /// <summary>
        /// These are held as strings and parsed by AddStamp: StampType into WaterSettingsType, Flip
        /// and Position into their watermark enums by name, and Spin into a number for RotateAngle.
        /// </summary>
        public string StampType { get => stampType; set { this.SetProperty(ref stampType, value); } }
        private string stampType = "Text";
        /// <summary>
        /// Size and Transparency are percentages that AddStamp divides by 100, so the default 100
        /// gives Zoom 1.0 and a Transparency of 50 gives 0.5.
        /// </summary>
        public double Size { get => size; set { this.SetProperty(ref size, value); } }
        private double size = 100;
        public double Transparency { get => transparency; set { this.SetProperty(ref transparency, value); } }
        private double transparency = 100;
        public string Spin { get => spin; set { this.SetProperty(ref spin, value); } }
        private string spin = "0";
        public string Flip { get => flip; set { this.SetProperty(ref flip, value); } }
        private string flip = "None";
        public string Position { get => position; set { this.SetProperty(ref position, value); } }
        private string position = "Center";

        private System.Windows.Media.ImageSource previewImage;

        /// <summary>
        /// This setter uses base.SetProperty rather than the override below, so showing a rendered
        /// preview does not queue yet another preview.
        /// </summary>
        public System.Windows.Media.ImageSource PreviewImage { get => previewImage; set => base.SetProperty(ref previewImage, value); }

        /// <summary>
        /// Every property routed through this override also calls AddStamp("true"), so any change
        /// to a stamp setting queues a fresh preview, even when the value is unchanged. A value
        /// whose string form is "otherValue" is refused, and nothing is stored or queued.
        /// </summary>
        protected override bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (value.ToString() == "otherValue")
                return false;
            var isSet = base.SetProperty(ref storage, value, propertyName);
            this.AddStamp("true");
            return isSet;
        }
        public ItemInfomation[] ItemInfos { get; set; }
        /// <summary>
        /// Keeps the Run loop alive. AddStamp clears it when the user confirms, and the loop exits
        /// at its next check.
        /// </summary>
        public bool IsRunTask { get; set; } = true;

        public ICommand AddStampCommand { get; set; }
        public ICommand SeleteImageCommand { get; set; }

        /// <summary>
        /// Scratch folder for each preview's copied PDF and rendered images; Run creates it when it
        /// is missing.
        /// </summary>
        public string PreviewImageDir { get; set; } = Path.Combine(ConfigHelper.ConfigPathFolder, "PreviewImage\\");

        public PdfStamp PdfStampConverter { get; set; } = new PdfStamp();

        /// <summary>
        /// Pending preview stamps. AddStamp appends to this list and Run consumes it, always under
        /// LockObject.
        /// </summary>
        List<PdfStamp> PreviewTaskList = new List<PdfStamp>();

        /// <summary>
        /// Replaced for each preview that Run starts. Cancelling it stops that stamp's image
        /// rendering and sets its AddStampCancel flag.
        /// </summary>
        public CancellationTokenSource AddStampTaskCancel { get; set; } = new CancellationTokenSource();
        private object LockObject = new object();
        public DlgPdfStampViewModel(ItemInfomation[] itemInfos)
        {
            this.ItemInfos = itemInfos;
            this.AddStampCommand = new Commands<string>(this.AddStamp);
            this.SeleteImageCommand = new Commands<object>(this.SeleteImage);
            // Shows a placeholder from the resources until the first preview is rendered. Run then
            // polls in the background until IsRunTask is cleared.
            this.PreviewImage = PDFConvert.Properties.Resources.tupian.ToImageSource();
            Task.Factory.StartNew(Run);
        }

        /// <summary>
        /// Ticks the radio button that raised the command, then loads the single chosen picture.
        /// Setting ImageStamp queues a preview through the SetProperty override.
        /// </summary>
        private void SeleteImage(object sender)
        {
            var imgBtn = sender as ImagesRadioButton;
            if (imgBtn != null)
                imgBtn.IsChecked = true;
            Microsoft.Win32.OpenFileDialog ofd = new Microsoft.Win32.OpenFileDialog();
            ofd.Multiselect = false;
            ofd.Filter = "图片文件 | *.bmp;*.jpg; *.jpeg; *.png; ";
            var reuslt = ofd.ShowDialog();
            if (reuslt == true && ofd.FileNames.Length > 0)
            {
                this.ImageStamp = ofd.FileNames[0].From();
            }
        }
        /// <summary>
        /// Polls every 200 ms with at most one preview in flight. A stamp already in isConvertList
        /// is skipped until its worker task removes it.
        /// </summary>
        private void Run()
        {
            List<PdfStamp> isConvertList = new List<PdfStamp>();

            while (IsRunTask)
            {
                Thread.Sleep(200);

                PdfStamp pdfStamp = null;
                ItemInfomation itemInfo = null;
                lock (LockObject)
                {
                    // A continue inside the lock releases the lock and waits for the next poll.
                    // With no items there is nothing to preview.
                    if (PreviewTaskList.Count <= 0 || !this.ItemInfos.Any())
                        continue;

                    // Only the newest settings matter. With two or more stamps queued, the oldest
                    // is dropped and the running preview is cancelled, so rapid edits collapse
                    // toward the latest stamp one poll at a time.
                    if (PreviewTaskList.Count > 1)
                    {
                        PreviewTaskList.RemoveAt(0);
                        this.AddStampTaskCancel.Cancel();
                        Thread.Sleep(200);
                    }
                    // Previews always use a copy of the first item, so the worker can repoint its
                    // paths without touching the real item.
                    itemInfo = this.ItemInfos[0].Copy();
                    pdfStamp = PreviewTaskList[0];
                    if (isConvertList.Contains(pdfStamp))
                        continue;
                    isConvertList.Add(pdfStamp);
                    // Each preview gets a fresh token, so cancelling one preview leaves the next
                    // one untouched.
                    AddStampTaskCancel = new System.Threading.CancellationTokenSource();
                    AddStampTaskCancel.Token.Register(() =>
                    {
                        pdfStamp.GetAllImageAsyncTaskCancel.Cancel();
                        pdfStamp.AddStampCancel = true;
                    });
                }

                if (itemInfo != null && pdfStamp != null)
                {

                    // The random name keeps this preview's images apart from earlier ones. The PDF
                    // copy is named after the source, so report.pdf becomes report_copy.pdf.
                    string imagePath = Path.Combine(PreviewImageDir, Path.GetRandomFileName());
                    string pdfPath = System.IO.Path.Combine(this.PreviewImageDir, Path.GetFileNameWithoutExtension(itemInfo.SourceFilePath) + "_copy.pdf");
                    if (!Directory.Exists(PreviewImageDir))
                        Directory.CreateDirectory(PreviewImageDir);

                    // A stamp with neither text nor an image starts no task. It then stays at the
                    // head of the queue and in isConvertList until a newer request pushes it out.
                    if (!string.IsNullOrWhiteSpace(pdfStamp.TextStampValue) || pdfStamp.ImageStampValue != null)
                        Task.Factory.StartNew(() =>
                        {
                            try
                            {
                                if (File.Exists(itemInfo.SourceFilePath))
                                {
                                    // The stamp is applied to this copy, never to the user's
                                    // source file.
                                    File.Copy(itemInfo.SourceFilePath, pdfPath, true);
                                    itemInfo.FileConvertPath = PreviewImageDir;
                                    itemInfo.SourceFilePath = pdfPath;
                                    itemInfo.TotalPages = 1;
                                    pdfStamp.InitPageList(itemInfo, true);
                                    pdfStamp.AddStampWithItemInfomation(itemInfo);
                                    // After stamping, the page list is rebuilt from
                                    // FileConvertPath, so the rendered image is taken from the
                                    // stamped output rather than the plain copy.
                                    itemInfo.SourceFilePath = itemInfo.FileConvertPath;
                                    pdfStamp.InitPageList(itemInfo, true);
                                    // .Result blocks this worker thread, not the UI thread, until
                                    // rendering finishes.
                                    var image = pdfStamp.GetAllImageAsync(itemInfo, imagePath, PicFormat.JPEG, 30).Result;

                                    // The WPF image source is created and assigned on the UI
                                    // thread through the dispatcher.
                                    Application.Current.Dispatcher.Invoke(() =>
                                    {
                                        var bitmapImg = image.SourceFrom();
                                        var img = bitmapImg as ImageSource;
                                        this.PreviewImage = bitmapImg;
                                        return img;
                                    });

                                    // Removes the copy, the stamped output and the rendered image
                                    // folder. An exception anywhere above skips this cleanup and
                                    // is caught silently.
                                    if (File.Exists(pdfPath))
                                        File.Delete(pdfPath);
                                    if (File.Exists(itemInfo.FileConvertPath))
                                        File.Delete(itemInfo.FileConvertPath);
                                    if (Directory.Exists(image))
                                        Directory.Delete(image, true);
                                }
                            }
                            catch (Exception)
                            {
                            }
                            finally
                            {
                                // Runs whenever the task body started, so a failed preview still
                                // frees its queue slot and lets Run pick the next stamp.
                                lock (LockObject)
                                {
                                    this.PreviewTaskList.Remove(pdfStamp);
                                    isConvertList.Remove(pdfStamp);
                                }
                            }
                        }, AddStampTaskCancel.Token);
                }

            }

        }

        /// <summary>
        /// When isPreview is "true" the stamp is only queued for Run; any other value applies it
        /// for real. Each call builds a new PdfStamp from the current settings, so stamps already
        /// queued keep their own settings.
        /// </summary>
        private void AddStamp(string isPreview)
        {

            try
            {
                // Sent on every call, including each preview queued by a property change.
                Globals.OnSendBuriedCode(DataCollectionLogContentTypeEnum.Click, new List<object>() { "导出保存" });
                this.PdfStampConverter = new PdfStamp()
                {
                    Flip = (WatermarkSettingsFlip)Enum.Parse(typeof(WatermarkSettingsFlip), this.Flip),
                    Location = (WatermarkSettingsLocation)Enum.Parse(typeof(WatermarkSettingsLocation), this.Position),
                    Zoom = (float)this.Size / 100,
                    Transparency = (float)this.Transparency / 100,
                    RotateAngle = (float)Convert.ToDouble(this.Spin)
                };
                // Only the Text or Image value is filled in, and the other one stays unset on the
                // new PdfStamp.
                WaterSettingsType waterSettingsType = (WaterSettingsType)Enum.Parse(typeof(WaterSettingsType), this.StampType);
                switch (waterSettingsType)
                {
                    case WaterSettingsType.Text:
                        this.PdfStampConverter.TextStampValue = this.TextStamp;
                        break;
                    case WaterSettingsType.Image:
                        this.PdfStampConverter.ImageStampValue = this.ImageStamp == null ? null : ImagesUtility.DeepClone(this.ImageStamp);
                        break;
                }

                if (isPreview == "true")
                {
                    lock (LockObject)
                        PreviewTaskList.Add(this.PdfStampConverter); 
                    return;
                }




                // Stops the preview loop and cancels any running preview first. The same
                // PdfStampConverter instance is then shared by every item.
                this.IsRunTask = false;
                this.AddStampTaskCancel.Cancel();
                ItemInfomation[] itemInfomation = this.ItemInfos;
                for (int i = 0; i < itemInfomation.Length; i++)
                {
                    ItemInfomation info = itemInfomation[i];
                    info.Converter = this.PdfStampConverter;
                }
                FileConvertChannel.Singleton.RunForList(this.ItemInfos);
                // Closes the open DlgPdfStamp window, if there is one. An exception above skips
                // this step and leaves the dialog open with no message.
                Window window = Application.Current.Windows.OfType<Window>().FirstOrDefault(x => x is DlgPdfStamp);
                if (window != null)
                    window.Close();


            }
            catch (Exception)
            {
            }
        }
    }
}
