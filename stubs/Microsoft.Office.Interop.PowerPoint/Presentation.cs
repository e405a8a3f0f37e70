// Stand-in for PowerPoint's presentation, master, layouts and slides: a deck model that the PptxWriter saves and LibreOffice renders.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using DocumentFormat.OpenXml.Packaging;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Presentation
    {
        readonly Presentations owner;
        /// <summary>The file an opened presentation came from; null for a new one.</summary>
        internal readonly string source;
        string workDir;
        string pptx;
        string pdf;

        internal Presentation(Presentations owner, string source)
        {
            this.owner = owner;
            this.source = source;
            SlideMaster = new Master();
            Slides = new Slides(this);
        }

        public Master SlideMaster { get; }
        public Slides Slides { get; }

        public void SaveAs(string FileName, PpSaveAsFileType FileFormat = PpSaveAsFileType.ppSaveAsDefault, MsoTriState EmbedTrueTypeFonts = MsoTriState.msoTriStateMixed)
        {
            string path = Tools.LocalPath(FileName);
            if (source == null)
            {
                PptxWriter.Write(this, path);
            }
            else
            {
                File.Copy(Pptx(), path, true);
            }
        }

        public void Close()
        {
            owner.open.Remove(this);
            if (workDir != null && Directory.Exists(workDir))
            {
                Directory.Delete(workDir, true);
            }
            workDir = null;
            pptx = null;
            pdf = null;
        }

        /// <summary>An opened presentation as .pptx: the file itself, or a .ppt converted by LibreOffice.</summary>
        internal string Pptx()
        {
            if (pptx == null)
            {
                pptx = source.EndsWith(".pptx", StringComparison.OrdinalIgnoreCase) ? source : Tools.Convert(source, "pptx", WorkDir);
            }
            return pptx;
        }

        string WorkDir
        {
            get
            {
                if (workDir == null)
                {
                    workDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "pptstub-" + Guid.NewGuid().ToString("N"))).FullName;
                }
                return workDir;
            }
        }

        /// <summary>The slides as PDF pages, one a slide, hidden slides included (LibreOffice renders them).</summary>
        internal string Pdf()
        {
            if (pdf != null)
            {
                return pdf;
            }
            string deck = source == null ? null : Pptx();
            if (deck == null)
            {
                deck = Path.Combine(WorkDir, "deck.pptx");
                PptxWriter.Write(this, deck);
            }
            string result = Tools.Convert(deck, "pdf:impress_pdf_Export:{\"ExportHiddenSlides\":{\"type\":\"boolean\",\"value\":\"true\"}}", WorkDir);
            if (source != null)
            {
                pdf = result;
            }
            return result;
        }
    }

    public class Master
    {
        public CustomLayouts CustomLayouts { get; } = new CustomLayouts();
    }

    public class CustomLayouts : IEnumerable
    {
        internal readonly List<CustomLayout> list = new List<CustomLayout>
        {
            new CustomLayout("Title Slide", "title", PpSlideLayout.ppLayoutTitle,
                new Placeholder("ctrTitle", 0, "Title", 1524000, 1143000, 9144000, 2286000),
                new Placeholder("subTitle", 1, "Subtitle", 1524000, 3657600, 9144000, 1600200)),
            new CustomLayout("Title and Text", "tx", PpSlideLayout.ppLayoutText,
                new Placeholder("title", 0, "Title", 609600, 304800, 10972800, 1143000),
                new Placeholder("body", 1, "Text Placeholder", 609600, 1600200, 10972800, 4800600)),
            new CustomLayout("Blank", "blank", PpSlideLayout.ppLayoutBlank),
        };

        /// <summary>Index counts from 1 in the master's order of layouts.</summary>
        public CustomLayout this[object Index]
        {
            get
            {
                int index = Convert.ToInt32(Index);
                if (index < 1 || index > list.Count)
                {
                    throw new ArgumentOutOfRangeException(nameof(Index), "The index is out of the range of layouts.");
                }
                return list[index - 1];
            }
        }

        public int Count => list.Count;

        public IEnumerator GetEnumerator() => list.GetEnumerator();
    }

    public class CustomLayout
    {
        internal readonly string type;
        internal readonly PpSlideLayout layout;
        internal readonly Placeholder[] placeholders;

        internal CustomLayout(string name, string type, PpSlideLayout layout, params Placeholder[] placeholders)
        {
            Name = name;
            this.type = type;
            this.layout = layout;
            this.placeholders = placeholders;
        }

        public string Name { get; }
    }

    internal class Placeholder
    {
        internal readonly string type, name;
        internal readonly int idx;
        internal readonly long x, y, cx, cy;

        internal Placeholder(string type, int idx, string name, long x, long y, long cx, long cy)
        {
            this.type = type;
            this.idx = idx;
            this.name = name;
            this.x = x;
            this.y = y;
            this.cx = cx;
            this.cy = cy;
        }
    }

    public class Slides : IEnumerable
    {
        readonly Presentation owner;
        internal readonly List<Slide> list = new List<Slide>();
        int sourceCount = -1;

        internal Slides(Presentation owner)
        {
            this.owner = owner;
        }

        public int Count
        {
            get
            {
                if (owner.source == null)
                {
                    return list.Count;
                }
                if (sourceCount < 0)
                {
                    using (PresentationDocument document = PresentationDocument.Open(owner.Pptx(), false))
                    {
                        sourceCount = document.PresentationPart.Presentation.SlideIdList?.ChildElements.Count ?? 0;
                    }
                }
                return sourceCount;
            }
        }

        public Slide this[object Index]
        {
            get
            {
                int index = Convert.ToInt32(Index);
                if (index < 1 || index > Count)
                {
                    throw new ArgumentOutOfRangeException(nameof(Index), "The index is out of the range of slides.");
                }
                return owner.source == null ? list[index - 1] : new Slide(owner, null, index);
            }
        }

        public Slide AddSlide(int Index, CustomLayout pCustomLayout)
        {
            if (owner.source != null)
            {
                throw new NotSupportedException("Slides are added only to a new presentation.");
            }
            if (Index < 1 || Index > list.Count + 1)
            {
                throw new ArgumentOutOfRangeException(nameof(Index), "The index is out of the range of slides.");
            }
            Slide slide = new Slide(owner, pCustomLayout, 0);
            list.Insert(Index - 1, slide);
            return slide;
        }

        public Slide Add(int Index, PpSlideLayout Layout)
        {
            return AddSlide(Index, owner.SlideMaster.CustomLayouts.list.Find(l => l.layout == Layout)
                ?? throw new ArgumentException("The layout is not in the master.", nameof(Layout)));
        }

        public IEnumerator GetEnumerator()
        {
            for (int i = 1; i <= Count; i++)
            {
                yield return this[i];
            }
        }
    }

    public interface _Slide
    {
        Shapes Shapes { get; }
        void Export(string FileName, string FilterName, int ScaleWidth = 0, int ScaleHeight = 0);
    }

    public class Slide : _Slide
    {
        readonly Presentation owner;
        readonly Shapes shapes;
        readonly int sourceIndex;
        internal readonly CustomLayout layout;

        internal Slide(Presentation owner, CustomLayout layout, int sourceIndex)
        {
            this.owner = owner;
            this.layout = layout;
            this.sourceIndex = sourceIndex;
            if (layout != null)
            {
                shapes = new Shapes(layout);
            }
        }

        /// <summary>The shapes of a slide that was opened from a file are not read.</summary>
        public Shapes Shapes => shapes ?? throw new NotSupportedException("The shapes of an opened presentation are not read.");

        /// <summary>Writes the slide as a picture; width and height 0 give the slide's size at 96 dpi.</summary>
        public void Export(string FileName, string FilterName, int ScaleWidth = 0, int ScaleHeight = 0)
        {
            int index = sourceIndex > 0 ? sourceIndex : owner.Slides.list.IndexOf(this) + 1;
            Tools.Picture(owner.Pdf(), index, Tools.LocalPath(FileName), FilterName, ScaleWidth, ScaleHeight);
        }
    }
}
