// Stand-in for the Evlavel in-house WPF document preview KHPreviewControl (absent): no renderer is rebuilt; the control shows the name, type and path of the document it is asked to preview, and a pin.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace KHPreviewControl
{
    public class PreviewControl : UserControl
    {
        public delegate void PinThisEventHandler();
        public event PinThisEventHandler PinThis;

        public delegate void UnpinThisEventHandler();
        public event UnpinThisEventHandler UnpinThis;

        private readonly ToggleButton mtbPin = new ToggleButton { Content = "Pin", HorizontalAlignment = HorizontalAlignment.Right };
        private readonly TextBlock mtbDocument = new TextBlock { TextWrapping = TextWrapping.Wrap, Margin = new Thickness(5) };
        private bool mbSetting;

        public PreviewControl()
        {
            var oPanel = new DockPanel();
            DockPanel.SetDock(mtbPin, Dock.Top);
            oPanel.Children.Add(mtbPin);
            oPanel.Children.Add(mtbDocument);
            Content = oPanel;
            mtbPin.Checked += (s, e) => { if (!mbSetting) PinThis?.Invoke(); };
            mtbPin.Unchecked += (s, e) => { if (!mbSetting) UnpinThis?.Invoke(); };
        }

        public bool Pinned
        {
            get { return mtbPin.IsChecked == true; }
            set
            {
                mbSetting = true;
                mtbPin.IsChecked = value;
                mbSetting = false;
            }
        }

        public void Clear()
        {
            mtbDocument.Text = string.Empty;
        }

        public void PreviewFile(string sDocumentName, string sFilePath, string sDocumentType, string sIMDocID, int nTrackReference)
        {
            mtbDocument.Text = sDocumentName + "\n" + sDocumentType + "\n" + sFilePath;
        }
    }
}
