// Stand-in for Aspose.Slides' slide list and slide: slide parts of the .pptx package (DocumentFormat.OpenXml); thumbnails are PDF pages from LibreOffice rendered by pdftoppm.
using System;
using System.Drawing;
using System.Linq;
using DocumentFormat.OpenXml.Packaging;
using P = DocumentFormat.OpenXml.Presentation;

namespace Aspose.Slides
{
    public class SlideCollection
    {
        private readonly Presentation _presentation;

        internal SlideCollection(Presentation presentation)
        {
            _presentation = presentation;
        }

        private PresentationPart Part
        {
            get { return _presentation.Package.PresentationPart; }
        }

        private P.SlideIdList IdList
        {
            get
            {
                P.Presentation presentation = Part.Presentation;
                if (presentation.SlideIdList == null)
                    presentation.InsertAfter(new P.SlideIdList(), (DocumentFormat.OpenXml.OpenXmlElement)presentation.NotesMasterIdList
                        ?? presentation.SlideMasterIdList);
                return presentation.SlideIdList;
            }
        }

        public int Count
        {
            get { return IdList.Elements<P.SlideId>().Count(); }
        }

        public Slide this[int index]
        {
            get { return new Slide(_presentation, (SlidePart)Part.GetPartById(IdList.Elements<P.SlideId>().ElementAt(index).RelationshipId)); }
        }

        public void RemoveAt(int index)
        {
            P.SlideId id = IdList.Elements<P.SlideId>().ElementAt(index);
            OpenXmlPart slide = Part.GetPartById(id.RelationshipId);
            id.Remove();
            Part.DeletePart(slide);
            _presentation.Changed();
        }

        /// <summary>
        /// Appends a copy of a slide of this or another presentation; a slide of another presentation
        /// brings its layout, master and theme along. Speaker notes are not copied.
        /// </summary>
        public Slide AddClone(Slide sourceSlide)
        {
            SlidePart source = sourceSlide.Part;
            SlidePart copy = Part.AddNewPart<SlidePart>();
            using (System.IO.Stream stream = source.GetStream())
                copy.FeedData(stream);
            foreach (IdPartPair pair in source.Parts)
            {
                if (pair.OpenXmlPart is SlideLayoutPart)
                    copy.AddPart(_presentation.ImportLayout((SlideLayoutPart)pair.OpenXmlPart), pair.RelationshipId);
                else if (!(pair.OpenXmlPart is NotesSlidePart))
                    copy.AddPart(pair.OpenXmlPart, pair.RelationshipId);
            }
            foreach (HyperlinkRelationship link in source.HyperlinkRelationships)
                copy.AddHyperlinkRelationship(link.Uri, link.IsExternal, link.Id);
            foreach (ExternalRelationship link in source.ExternalRelationships)
                copy.AddExternalRelationship(link.RelationshipType, link.Uri, link.Id);

            uint next = 256;
            foreach (P.SlideId id in IdList.Elements<P.SlideId>())
                next = Math.Max(next, id.Id.Value + 1);
            IdList.Append(new P.SlideId { Id = next, RelationshipId = Part.GetIdOfPart(copy) });
            _presentation.Changed();
            return new Slide(_presentation, copy);
        }

        internal int IndexOf(SlidePart slide)
        {
            string relationshipId = Part.GetIdOfPart(slide);
            return IdList.Elements<P.SlideId>().Select(id => id.RelationshipId.Value).ToList().IndexOf(relationshipId);
        }
    }

    public class Slide
    {
        private readonly Presentation _presentation;

        internal Slide(Presentation presentation, SlidePart part)
        {
            _presentation = presentation;
            Part = part;
        }

        internal SlidePart Part { get; private set; }

        /// <summary>
        /// The slide as a picture of imageSize pixels.
        /// </summary>
        public Bitmap GetThumbnail(Size imageSize)
        {
            string png = Office.PdfPageToPng(_presentation.RenderPdf(), _presentation.Slides.IndexOf(Part), imageSize.Width, imageSize.Height);
            using (Bitmap file = new Bitmap(png))
                return new Bitmap(file);
        }
    }
}
