// Stand-in for the vendor library's helpers (log, window placement, bitmaps to WPF images, settings folder, web links, visual tree, commands, view-model base) that 011_PDFConvert calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace SolnoLiaTech.Helper
{
    public static class LogHelper
    {
        private static readonly object LockObject = new object();

        /// <summary>
        /// Appends a dated line to log.txt in the settings folder; errors go to error.txt.
        /// </summary>
        public static void WriteLog(string message, bool isError = false)
        {
            try
            {
                lock (LockObject)
                {
                    Directory.CreateDirectory(ConfigHelper.ConfigPathFolder);
                    File.AppendAllText(Path.Combine(ConfigHelper.ConfigPathFolder, isError ? "error.txt" : "log.txt"),
                        DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + message + Environment.NewLine);
                }
            }
            catch (Exception)
            {
            }
        }
    }

    public static class ConfigHelper
    {
        /// <summary>
        /// The program's own folder under the user's application data.
        /// </summary>
        public static string ConfigPathFolder
        {
            get
            {
                string name = (Assembly.GetEntryAssembly() ?? Assembly.GetExecutingAssembly()).GetName().Name;
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), name);
            }
        }
    }

    public static class URLHelper
    {
        public static void OpenURL(string url)
        {
            Process.Start(new ProcessStartInfo(url) { UseShellExecute = true });
        }
    }

    public static class WindowHelper
    {
        /// <summary>
        /// Centres the window on its owner, or on the screen when there is none.
        /// </summary>
        public static void SetWindowCenterOwner(this Window window, Window owner)
        {
            if (owner != null)
            {
                window.Owner = owner;
                window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            else
                window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        public static ImageSource ToImageSource(this Bitmap bitmap)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                bitmap.Save(stream, ImageFormat.Png);
                stream.Position = 0;
                return Load(stream);
            }
        }

        /// <summary>
        /// The image file as a bitmap that does not keep the file open.
        /// </summary>
        public static Bitmap From(this string path)
        {
            using (Bitmap file = new Bitmap(path))
                return new Bitmap(file);
        }

        public static ImageSource SourceFrom(this string path)
        {
            using (FileStream stream = File.OpenRead(path))
                return Load(stream);
        }

        private static ImageSource Load(Stream stream)
        {
            BitmapImage image = new BitmapImage();
            image.BeginInit();
            image.CacheOption = BitmapCacheOption.OnLoad;
            image.StreamSource = stream;
            image.EndInit();
            image.Freeze();
            return image;
        }
    }

    public static class WpfUiHelper
    {
        /// <summary>
        /// Every descendant of the given type in the visual tree, parents before children.
        /// </summary>
        public static List<T> FindVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            List<T> result = new List<T>();
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is T found)
                    result.Add(found);
                result.AddRange(FindVisualChild<T>(child));
            }
            return result;
        }
    }

    public class Commands<T> : ICommand
    {
        private readonly Action<T> m_Execute;

        public Commands(Action<T> execute)
        {
            m_Execute = execute;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            m_Execute((T)parameter);
        }
    }

    public class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual bool SetProperty<T>(ref T storage, T value, [CallerMemberName] string propertyName = null)
        {
            if (Equals(storage, value))
                return false;
            storage = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
            return true;
        }
    }
}
