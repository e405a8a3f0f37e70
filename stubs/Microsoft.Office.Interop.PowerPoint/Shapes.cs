// Stand-in for PowerPoint's shapes: placeholders with text, pictures and media clips, kept for the PptxWriter.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public class Shapes : IEnumerable
    {
        internal readonly List<Shape> list = new List<Shape>();

        internal Shapes(CustomLayout layout)
        {
            foreach (Placeholder placeholder in layout.placeholders)
            {
                list.Add(new Shape { Name = placeholder.name, placeholder = placeholder, TextFrame = new TextFrame() });
            }
        }

        public int Count => list.Count;

        /// <summary>Index is a number counting from 1 or a shape's name.</summary>
        public Shape this[object Index]
        {
            get
            {
                if (Index is string name)
                {
                    return list.Find(s => s.Name == name) ?? throw new ArgumentException("No shape has this name.", nameof(Index));
                }
                int index = Convert.ToInt32(Index);
                if (index < 1 || index > list.Count)
                {
                    throw new ArgumentOutOfRangeException(nameof(Index), "The index is out of the range of shapes.");
                }
                return list[index - 1];
            }
        }

        /// <summary>The picture is embedded; width and height -1 keep its own size (pixels at its resolution).</summary>
        public Shape AddPicture(string FileName, MsoTriState LinkToFile, MsoTriState SaveWithDocument, float Left, float Top, float Width = -1, float Height = -1)
        {
            string path = Tools.LocalPath(FileName);
            string contentType = Tools.ImageType(path);
            float width, height;
            using (FileStream stream = File.OpenRead(path))
            using (Image image = Image.FromStream(stream, false, false))
            {
                width = image.Width * 72f / (image.HorizontalResolution > 0 ? image.HorizontalResolution : 96f);
                height = image.Height * 72f / (image.VerticalResolution > 0 ? image.VerticalResolution : 96f);
            }
            return Add(new Shape { Name = "Picture " + (list.Count + 1), file = path, contentType = contentType }, Left, Top, Width, Height, width, height);
        }

        /// <summary>The clip is embedded with a plain poster frame (clips are not decoded here); width and
        /// height -1 give a 16:9 frame for video and an icon-sized frame for sound.</summary>
        public Shape AddMediaObject2(string FileName, MsoTriState LinkToFile = MsoTriState.msoFalse, MsoTriState SaveWithDocument = MsoTriState.msoTrue, float Left = 0, float Top = 0, float Width = -1, float Height = -1)
        {
            string path = Tools.LocalPath(FileName);
            string contentType = Tools.MediaType(path);
            bool audio = contentType.StartsWith("audio/");
            if (!File.Exists(path))
            {
                throw new FileNotFoundException("The media file was not found.", FileName);
            }
            return Add(new Shape { Name = Path.GetFileName(path), file = path, contentType = contentType, media = audio ? "audio" : "video" },
                Left, Top, Width, Height, audio ? 48 : 480, audio ? 48 : 270);
        }

        Shape Add(Shape shape, float left, float top, float width, float height, float ownWidth, float ownHeight)
        {
            shape.originalWidth = ownWidth;
            shape.originalHeight = ownHeight;
            shape.Left = left;
            shape.Top = top;
            shape.Width = width < 0 ? ownWidth : width;
            shape.Height = height < 0 ? ownHeight : height;
            list.Add(shape);
            return shape;
        }

        public IEnumerator GetEnumerator() => list.GetEnumerator();
    }

    public class Shape
    {
        internal Placeholder placeholder;
        internal string file, contentType, media;
        internal float originalWidth, originalHeight;

        public string Name { get; set; }
        public float Left { get; set; }
        public float Top { get; set; }
        public float Width { get; set; }
        public float Height { get; set; }
        /// <summary>Only placeholders carry text here; a picture has none.</summary>
        public TextFrame TextFrame { get; internal set; }

        public void ScaleHeight(float Factor, MsoTriState RelativeToOriginalSize, MsoScaleFrom fScale = MsoScaleFrom.msoScaleFromTopLeft)
        {
            float height = (RelativeToOriginalSize == MsoTriState.msoTrue ? originalHeight : Height) * Factor;
            Top += (Height - height) * (fScale == MsoScaleFrom.msoScaleFromTopLeft ? 0 : fScale == MsoScaleFrom.msoScaleFromMiddle ? 0.5f : 1);
            Height = height;
        }

        public void ScaleWidth(float Factor, MsoTriState RelativeToOriginalSize, MsoScaleFrom fScale = MsoScaleFrom.msoScaleFromTopLeft)
        {
            float width = (RelativeToOriginalSize == MsoTriState.msoTrue ? originalWidth : Width) * Factor;
            Left += (Width - width) * (fScale == MsoScaleFrom.msoScaleFromTopLeft ? 0 : fScale == MsoScaleFrom.msoScaleFromMiddle ? 0.5f : 1);
            Width = width;
        }
    }

    public class TextFrame
    {
        public TextRange TextRange { get; } = new TextRange();
    }

    public class TextRange
    {
        /// <summary>Paragraphs are split at \r or \n; \v breaks a line inside a paragraph.</summary>
        public string Text { get; set; } = "";
        public Font Font { get; } = new Font();
    }

    public class Font
    {
        public string Name { get; set; }
        public float Size { get; set; }
    }
}
