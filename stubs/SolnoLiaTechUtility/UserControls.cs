// Stand-in for the vendor library's WPF controls (image buttons, radio buttons, check box, combo box, watermark text box, title bars) that 011_PDFConvert's windows use.
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace SolnoLiaTech.UserControls
{
    public class ImagesButton : Button
    {
        public string Title { get; set; }

        /// <summary>
        /// A font glyph (string) or a geometry.
        /// </summary>
        public object Icon { get; set; }
    }

    public class ImagesRadioButton : RadioButton
    {
        public string Title { get; set; }

        public Geometry PathData { get; set; }
    }

    public class ImagesCheckBox : CheckBox
    {
    }

    public class ImagesComboBox : ComboBox
    {
    }

    public class MarkTextBox : TextBox
    {
    }

    /// <summary>
    /// A dialog's title line with a close button for its window.
    /// </summary>
    public class DialogTitleControl : UserControl
    {
        private readonly TextBlock m_Title = new TextBlock { Margin = new Thickness(10, 0, 0, 0), VerticalAlignment = VerticalAlignment.Center };

        public DialogTitleControl()
        {
            Button close = new Button { Content = "✕", Width = 30 };
            close.Click += (s, e) => Window.GetWindow(this)?.Close();
            DockPanel panel = new DockPanel { Height = 36 };
            DockPanel.SetDock(close, Dock.Right);
            panel.Children.Add(close);
            panel.Children.Add(m_Title);
            Content = panel;
        }

        public string WinTitleText
        {
            get { return m_Title.Text; }
            set { m_Title.Text = value; }
        }
    }

    /// <summary>
    /// A borderless window's title bar: icon, title, minimise and close for the target window.
    /// </summary>
    public class TitleControl : UserControl
    {
        public static readonly DependencyProperty WindowsTargetProperty =
            DependencyProperty.Register("WindowsTarget", typeof(Window), typeof(TitleControl));

        private readonly Image m_Icon = new Image { Width = 24, Height = 24, Margin = new Thickness(10, 0, 0, 0) };
        private readonly TextBlock m_Title = new TextBlock { Margin = new Thickness(10, 0, 0, 0), VerticalAlignment = VerticalAlignment.Center };
        private readonly Button m_Min = new Button { Content = "—", Width = 40 };

        public TitleControl()
        {
            Button close = new Button { Content = "✕", Width = 40 };
            close.Click += (s, e) => WindowsTarget?.Close();
            m_Min.Click += (s, e) => { if (WindowsTarget != null) WindowsTarget.WindowState = WindowState.Minimized; };
            DockPanel panel = new DockPanel { Background = Brushes.White };
            DockPanel.SetDock(close, Dock.Right);
            DockPanel.SetDock(m_Min, Dock.Right);
            panel.Children.Add(close);
            panel.Children.Add(m_Min);
            panel.Children.Add(m_Icon);
            panel.Children.Add(m_Title);
            panel.MouseLeftButtonDown += (s, e) => WindowsTarget?.DragMove();
            Content = panel;
        }

        public Window WindowsTarget
        {
            get { return (Window)GetValue(WindowsTargetProperty); }
            set { SetValue(WindowsTargetProperty, value); }
        }

        public ImageSource WindowsIcon
        {
            get { return m_Icon.Source; }
            set { m_Icon.Source = value; }
        }

        public string Title
        {
            get { return m_Title.Text; }
            set { m_Title.Text = value; }
        }

        public bool CanMin
        {
            get { return m_Min.Visibility == Visibility.Visible; }
            set { m_Min.Visibility = value ? Visibility.Visible : Visibility.Collapsed; }
        }

        /// <summary>
        /// The window is never maximised from this bar.
        /// </summary>
        public bool CanMax { get; set; }
    }
}
