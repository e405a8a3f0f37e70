// Stand-in for PowerPoint's application object: no PowerPoint runs; presentations are kept here and written as .pptx.
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    [ComImport, Guid("7d0a3c52-9e4b-4f1d-8a36-2c5e1b7f9a04"), CoClass(typeof(ApplicationClass))]
    public interface Application
    {
        PpAlertLevel DisplayAlerts { get; set; }
        Presentations Presentations { get; }
        void Quit();
    }

    [Guid("91493441-5A91-11CF-8700-00AA0060263B"), ProgId("PowerPoint.Application"), ClassInterface(ClassInterfaceType.None)]
    public class ApplicationClass : Application
    {
        public PpAlertLevel DisplayAlerts { get; set; }
        public Presentations Presentations { get; } = new Presentations();

        public void Quit()
        {
            foreach (Presentation presentation in Presentations.open.ToArray())
            {
                presentation.Close();
            }
        }
    }

    public class Presentations
    {
        internal readonly List<Presentation> open = new List<Presentation>();

        public Presentation Add(MsoTriState WithWindow = MsoTriState.msoTrue)
        {
            Presentation presentation = new Presentation(this, null);
            open.Add(presentation);
            return presentation;
        }

        /// <summary>An opened presentation is read as it is on disk: its slides can be counted and exported,
        /// and it can be saved under another name, but its shapes are not read.</summary>
        public Presentation Open(string FileName, MsoTriState ReadOnly = MsoTriState.msoFalse, MsoTriState Untitled = MsoTriState.msoFalse, MsoTriState WithWindow = MsoTriState.msoTrue)
        {
            string path = Path.GetFullPath(Tools.LocalPath(FileName));
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("PowerPoint could not open the file.", FileName);
            }
            Presentation presentation = new Presentation(this, path);
            open.Add(presentation);
            return presentation;
        }
    }

    public enum PpAlertLevel
    {
        ppAlertsNone = 1,
        ppAlertsAll = 2,
    }

    public enum PpSlideLayout
    {
        ppLayoutTitle = 1,
        ppLayoutText = 2,
        ppLayoutBlank = 12,
    }

    public enum PpSaveAsFileType
    {
        ppSaveAsDefault = 11,
    }
}
