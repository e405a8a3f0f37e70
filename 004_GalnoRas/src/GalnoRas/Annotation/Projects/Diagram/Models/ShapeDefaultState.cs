/*
 * Captures a shape's character, text and paragraph formats plus its page and name, then renames
 * the shape to a unique generated name so it can be found again. RestoreState looks that name up
 * in a diagram, removes the page annotations tied to the shape, replaces its formats with fresh
 * copies from the snapshot and puts back the original name. The constructor must run before the
 * diagram passed to RestoreState is produced, or the generated name will not be there to find.
 */
using Aspose.Diagram;
using System;
using System.Xml.Serialization;

namespace GalnoRas.Annotation.Projects.Diagram.Models
{
    [Serializable()]
    public class ShapeDefaultState
    {
        public ShapeDefaultState(Shape shape)
        {
            CharStateCollection = new CharState[shape.Chars.Count];
            for (int i = 0; i < CharStateCollection.Length; i++)
            {
                CharStateCollection[i] = new CharState(shape.Chars[i]);
            }

            FormatTxtStateCollection = new FormatTxtState[shape.Text.Value.Count];
            for (int i = 0; i < FormatTxtStateCollection.Length; i++)
            {
                FormatTxtStateCollection[i] = new FormatTxtState(shape.Text.Value[i], shape);
            }

            ParagraphStateCollection = new ParagraphState[shape.Paras.Count];
            for (int i = 0; i < ParagraphStateCollection.Length; i++)
            {
                ParagraphStateCollection[i] = new ParagraphState(shape.Paras[i]);
            }

            PageId = shape.Page.ID;
            ShapeDefaultName = shape.Name;
            // Yields names made of shp_ followed by a GUID whose hyphens are replaced by
            // underscores, so each snapshot gets a distinct name.
            ShapeName = "shp_" + Guid.NewGuid().ToString().Replace('-', '_');
            shape.Name = ShapeName;
        }

        public void RestoreState(Aspose.Diagram.Diagram diagram)
        {
            //select page
            Aspose.Diagram.Page page = diagram.Pages.GetPage(PageId);

            // If no shape carries the generated name, RestoreState returns without changing
            // anything.
            Shape shape = GetShapeRecursive(page.Shapes);
            if (shape != null)
            {
                //delete Comment
                for (int i = page.PageSheet.Annotations.Count - 1; i >= 0; i--)
                {
                    // The loop runs backwards so that removing an entry does not shift the indices
                    // still to be visited.
                    Aspose.Diagram.Annotation anotattion = page.PageSheet.Annotations[i];
                    if (shape.ID == anotattion.ShapeID)
                        page.PageSheet.Annotations.Remove(anotattion);
                }

                shape.Chars.Clear();
                foreach (CharState charState in CharStateCollection)
                {
                    shape.Chars.Add(charState.GetChar());
                }

                shape.Text.Value.Clear();
                foreach (FormatTxtState formatTxtState in FormatTxtStateCollection)
                {
                    shape.Text.Value.Add(formatTxtState.GetFormatTxt());
                }

                shape.Paras.Clear();
                foreach (ParagraphState paraState in ParagraphStateCollection)
                {
                    shape.Paras.Add(paraState.GetPara());
                }

                shape.Name = ShapeDefaultName;
            }
        }

        /// <summary>
        /// Depth first: checks the current collection by name, then each shape's child collection
        /// in turn, returning the first match or null.
        /// </summary>
        public Shape GetShapeRecursive(ShapeCollection shapes)
        {
            Shape shape = shapes.GetShape(ShapeName);
            if (shape != null) return shape;

            foreach (Shape innershape in shapes)
            {
                shape = GetShapeRecursive(innershape.Shapes);
                if (shape != null) return shape;
            }

            return null;
        }

        [XmlElement]
        public int PageId;
        [XmlElement]
        public String ShapeDefaultName;
        [XmlElement]
        public String ShapeName;
        [XmlElement]
        public CharState[] CharStateCollection;
        [XmlElement]
        public FormatTxtState[] FormatTxtStateCollection;
        [XmlElement]
        public ParagraphState[] ParagraphStateCollection;
    }
}
