// Stand-in for PowerPoint's file saving: writes a presentation model as a .pptx package with DocumentFormat.OpenXml.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using DocumentFormat.OpenXml.Packaging;

namespace Microsoft.Office.Interop.PowerPoint
{
    internal static class PptxWriter
    {
        const string Namespaces = " xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" xmlns:r=\"http://schemas.openxmlformats.org/officeDocument/2006/relationships\" xmlns:p=\"http://schemas.openxmlformats.org/presentationml/2006/main\"";
        const long Emu = 12700;

        internal static void Write(Presentation presentation, string path)
        {
            List<CustomLayout> layouts = presentation.SlideMaster.CustomLayouts.list;
            using (PresentationDocument document = PresentationDocument.Create(path, DocumentFormat.OpenXml.PresentationDocumentType.Presentation))
            {
                PresentationPart presentationPart = document.AddPresentationPart();
                SlideMasterPart masterPart = presentationPart.AddNewPart<SlideMasterPart>("rIdMaster");
                ThemePart themePart = masterPart.AddNewPart<ThemePart>("rIdTheme");
                presentationPart.AddPart(themePart, "rIdTheme");
                Feed(themePart, Theme);

                List<SlideLayoutPart> layoutParts = new List<SlideLayoutPart>();
                StringBuilder layoutIds = new StringBuilder();
                for (int i = 0; i < layouts.Count; i++)
                {
                    SlideLayoutPart layoutPart = masterPart.AddNewPart<SlideLayoutPart>("rIdLayout" + (i + 1));
                    layoutPart.AddPart(masterPart, "rIdMaster");
                    Feed(layoutPart, "<p:sldLayout" + Namespaces + " type=\"" + layouts[i].type + "\" preserve=\"1\"><p:cSld name=\"" + layouts[i].Name + "\">"
                        + Tree(layouts[i].placeholders.Select((p, n) => PlaceholderXml(p, n + 2, p.name, null, true))) + "</p:cSld><p:clrMapOvr><a:masterClrMapping/></p:clrMapOvr></p:sldLayout>");
                    layoutParts.Add(layoutPart);
                    layoutIds.Append("<p:sldLayoutId id=\"" + (2147483649L + i) + "\" r:id=\"rIdLayout" + (i + 1) + "\"/>");
                }
                Feed(masterPart, MasterStart + layoutIds + MasterEnd);

                StringBuilder slideIds = new StringBuilder();
                List<Slide> slides = presentation.Slides.list;
                for (int i = 0; i < slides.Count; i++)
                {
                    SlidePart slidePart = presentationPart.AddNewPart<SlidePart>("rIdSlide" + (i + 1));
                    int layout = layouts.FindIndex(l => l.type == slides[i].layout.type);
                    slidePart.AddPart(layoutParts[layout], "rIdLayout");
                    List<string> shapes = new List<string>();
                    int id = 2;
                    foreach (Shape shape in slides[i].Shapes.list)
                    {
                        shapes.Add(shape.placeholder != null ? PlaceholderXml(shape.placeholder, id, shape.Name, shape.TextFrame.TextRange, false) : PictureXml(document, slidePart, shape, id));
                        id++;
                    }
                    Feed(slidePart, "<p:sld" + Namespaces + "><p:cSld>" + Tree(shapes) + "</p:cSld><p:clrMapOvr><a:masterClrMapping/></p:clrMapOvr></p:sld>");
                    slideIds.Append("<p:sldId id=\"" + (256 + i) + "\" r:id=\"rIdSlide" + (i + 1) + "\"/>");
                }

                Feed(presentationPart, "<p:presentation" + Namespaces + "><p:sldMasterIdLst><p:sldMasterId id=\"2147483648\" r:id=\"rIdMaster\"/></p:sldMasterIdLst>"
                    + (slides.Count > 0 ? "<p:sldIdLst>" + slideIds + "</p:sldIdLst>" : "")
                    + "<p:sldSz cx=\"12192000\" cy=\"6858000\"/><p:notesSz cx=\"6858000\" cy=\"9144000\"/></p:presentation>");
            }
        }

        static void Feed(OpenXmlPart part, string xml)
        {
            using (Stream stream = part.GetStream(FileMode.Create))
            {
                byte[] bytes = Encoding.UTF8.GetBytes("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"yes\"?>" + xml);
                stream.Write(bytes, 0, bytes.Length);
            }
        }

        static string Tree(IEnumerable<string> shapes)
        {
            return "<p:spTree><p:nvGrpSpPr><p:cNvPr id=\"1\" name=\"\"/><p:cNvGrpSpPr/><p:nvPr/></p:nvGrpSpPr><p:grpSpPr/>" + string.Concat(shapes) + "</p:spTree>";
        }

        static string Xfrm(long x, long y, long cx, long cy)
        {
            return "<a:xfrm><a:off x=\"" + x + "\" y=\"" + y + "\"/><a:ext cx=\"" + cx + "\" cy=\"" + cy + "\"/></a:xfrm>";
        }

        /// <summary>A layout's placeholder carries its place; a slide's inherits it and carries the text.</summary>
        static string PlaceholderXml(Placeholder placeholder, int id, string name, TextRange text, bool withPlace)
        {
            StringBuilder xml = new StringBuilder("<p:sp><p:nvSpPr><p:cNvPr id=\"" + id + "\" name=\"" + SecurityElement.Escape(name) + "\"/><p:cNvSpPr><a:spLocks noGrp=\"1\"/></p:cNvSpPr><p:nvPr><p:ph type=\"" + placeholder.type + "\""
                + (placeholder.idx > 0 ? " idx=\"" + placeholder.idx + "\"" : "") + "/></p:nvPr></p:nvSpPr><p:spPr>"
                + (withPlace ? Xfrm(placeholder.x, placeholder.y, placeholder.cx, placeholder.cy) : "") + "</p:spPr><p:txBody><a:bodyPr/><a:lstStyle/>");
            string props = " lang=\"en-US\"" + (text != null && text.Font.Size > 0 ? " sz=\"" + (int)Math.Round(text.Font.Size * 100) + "\"" : "") + " dirty=\"0\">"
                + (text != null && !string.IsNullOrEmpty(text.Font.Name) ? "<a:latin typeface=\"" + SecurityElement.Escape(text.Font.Name) + "\"/>" : "");
            string run = "<a:rPr" + props + "</a:rPr>";
            foreach (string paragraph in (text == null ? "" : text.Text).Replace("\r\n", "\r").Split('\r', '\n'))
            {
                xml.Append("<a:p>");
                string[] lines = paragraph.Split('\v');
                for (int i = 0; i < lines.Length; i++)
                {
                    if (i > 0)
                    {
                        xml.Append("<a:br>" + run + "</a:br>");
                    }
                    if (lines[i].Length > 0)
                    {
                        xml.Append("<a:r>" + run + "<a:t>" + SecurityElement.Escape(lines[i]) + "</a:t></a:r>");
                    }
                }
                xml.Append("<a:endParaRPr" + props + "</a:endParaRPr></a:p>");
            }
            return xml + "</p:txBody></p:sp>";
        }

        /// <summary>A picture embeds its file; a clip embeds the media with a plain grey poster frame.</summary>
        static string PictureXml(PresentationDocument document, SlidePart slidePart, Shape shape, int id)
        {
            string picture = "rIdPicture" + id;
            string media = "";
            if (shape.media == null)
            {
                ImagePart imagePart = slidePart.AddImagePart(shape.contentType, picture);
                using (FileStream stream = File.OpenRead(shape.file))
                {
                    imagePart.FeedData(stream);
                }
            }
            else
            {
                MediaDataPart mediaPart = document.CreateMediaDataPart(shape.contentType, Path.GetExtension(shape.file));
                using (FileStream stream = File.OpenRead(shape.file))
                {
                    mediaPart.FeedData(stream);
                }
                if (shape.media == "audio")
                {
                    slidePart.AddAudioReferenceRelationship(mediaPart, "rIdLink" + id);
                }
                else
                {
                    slidePart.AddVideoReferenceRelationship(mediaPart, "rIdLink" + id);
                }
                slidePart.AddMediaReferenceRelationship(mediaPart, "rIdMedia" + id);
                ImagePart posterPart = slidePart.AddImagePart("image/png", picture);
                using (Bitmap poster = new Bitmap(shape.media == "audio" ? 64 : 320, shape.media == "audio" ? 64 : 180))
                using (Graphics graphics = Graphics.FromImage(poster))
                using (MemoryStream stream = new MemoryStream())
                {
                    graphics.Clear(Color.DimGray);
                    poster.Save(stream, ImageFormat.Png);
                    stream.Position = 0;
                    posterPart.FeedData(stream);
                }
                media = "<a:" + shape.media + "File r:link=\"rIdLink" + id + "\"/><p:extLst><p:ext uri=\"{DAA4B4D4-6D71-4841-9C94-3DE7FCFB9230}\"><p14:media xmlns:p14=\"http://schemas.microsoft.com/office/powerpoint/2010/main\" r:embed=\"rIdMedia" + id + "\"/></p:ext></p:extLst>";
            }
            return "<p:pic><p:nvPicPr><p:cNvPr id=\"" + id + "\" name=\"" + SecurityElement.Escape(shape.Name) + "\" descr=\"" + SecurityElement.Escape(Path.GetFileName(shape.file)) + "\""
                + (shape.media != null ? "><a:hlinkClick r:id=\"\" action=\"ppaction://media\"/></p:cNvPr>" : "/>")
                + "<p:cNvPicPr><a:picLocks noChangeAspect=\"1\"/></p:cNvPicPr><p:nvPr>" + media + "</p:nvPr></p:nvPicPr><p:blipFill><a:blip r:embed=\"" + picture + "\"/><a:stretch><a:fillRect/></a:stretch></p:blipFill><p:spPr>"
                + Xfrm((long)(shape.Left * Emu), (long)(shape.Top * Emu), (long)(shape.Width * Emu), (long)(shape.Height * Emu)) + "<a:prstGeom prst=\"rect\"><a:avLst/></a:prstGeom></p:spPr></p:pic>";
        }

        static readonly string MasterStart = "<p:sldMaster" + Namespaces + "><p:cSld><p:bg><p:bgRef idx=\"1001\"><a:schemeClr val=\"bg1\"/></p:bgRef></p:bg>"
            + Tree(new[]
            {
                PlaceholderXml(new Placeholder("title", 0, "Title Placeholder", 609600, 304800, 10972800, 1143000), 2, "Title Placeholder", null, true),
                PlaceholderXml(new Placeholder("body", 1, "Text Placeholder", 609600, 1600200, 10972800, 4800600), 3, "Text Placeholder", null, true),
            })
            + "</p:cSld><p:clrMap bg1=\"lt1\" tx1=\"dk1\" bg2=\"lt2\" tx2=\"dk2\" accent1=\"accent1\" accent2=\"accent2\" accent3=\"accent3\" accent4=\"accent4\" accent5=\"accent5\" accent6=\"accent6\" hlink=\"hlink\" folHlink=\"folHlink\"/><p:sldLayoutIdLst>";

        const string MasterEnd = "</p:sldLayoutIdLst><p:txStyles>"
            + "<p:titleStyle><a:lvl1pPr algn=\"l\"><a:defRPr sz=\"4000\"><a:solidFill><a:schemeClr val=\"tx1\"/></a:solidFill><a:latin typeface=\"+mj-lt\"/></a:defRPr></a:lvl1pPr></p:titleStyle>"
            + "<p:bodyStyle><a:lvl1pPr marL=\"0\" indent=\"0\" algn=\"l\"><a:spcBef><a:spcPts val=\"600\"/></a:spcBef><a:buNone/><a:defRPr sz=\"2400\"><a:solidFill><a:schemeClr val=\"tx1\"/></a:solidFill><a:latin typeface=\"+mn-lt\"/></a:defRPr></a:lvl1pPr></p:bodyStyle>"
            + "<p:otherStyle><a:lvl1pPr><a:defRPr sz=\"1800\"><a:solidFill><a:schemeClr val=\"tx1\"/></a:solidFill><a:latin typeface=\"+mn-lt\"/></a:defRPr></a:lvl1pPr></p:otherStyle>"
            + "</p:txStyles></p:sldMaster>";

        static readonly string Theme = "<a:theme xmlns:a=\"http://schemas.openxmlformats.org/drawingml/2006/main\" name=\"Plain\"><a:themeElements><a:clrScheme name=\"Plain\">"
            + "<a:dk1><a:srgbClr val=\"000000\"/></a:dk1><a:lt1><a:srgbClr val=\"FFFFFF\"/></a:lt1><a:dk2><a:srgbClr val=\"1F2A44\"/></a:dk2><a:lt2><a:srgbClr val=\"EEEEEE\"/></a:lt2>"
            + string.Concat(new[] { "2F5597", "C55A11", "7F7F7F", "BF9000", "2E75B6", "548235" }.Select((c, i) => "<a:accent" + (i + 1) + "><a:srgbClr val=\"" + c + "\"/></a:accent" + (i + 1) + ">"))
            + "<a:hlink><a:srgbClr val=\"0563C1\"/></a:hlink><a:folHlink><a:srgbClr val=\"954F72\"/></a:folHlink></a:clrScheme>"
            + "<a:fontScheme name=\"Plain\"><a:majorFont><a:latin typeface=\"Arial\"/><a:ea typeface=\"\"/><a:cs typeface=\"\"/></a:majorFont><a:minorFont><a:latin typeface=\"Arial\"/><a:ea typeface=\"\"/><a:cs typeface=\"\"/></a:minorFont></a:fontScheme>"
            + "<a:fmtScheme name=\"Plain\"><a:fillStyleLst>" + Repeat("<a:solidFill><a:schemeClr val=\"phClr\"/></a:solidFill>")
            + "</a:fillStyleLst><a:lnStyleLst>" + Repeat("<a:ln w=\"6350\"><a:solidFill><a:schemeClr val=\"phClr\"/></a:solidFill></a:ln>")
            + "</a:lnStyleLst><a:effectStyleLst>" + Repeat("<a:effectStyle><a:effectLst/></a:effectStyle>")
            + "</a:effectStyleLst><a:bgFillStyleLst>" + Repeat("<a:solidFill><a:schemeClr val=\"phClr\"/></a:solidFill>")
            + "</a:bgFillStyleLst></a:fmtScheme></a:themeElements></a:theme>";

        static string Repeat(string xml)
        {
            return xml + xml + xml;
        }
    }
}
