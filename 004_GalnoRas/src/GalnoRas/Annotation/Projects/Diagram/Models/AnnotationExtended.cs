/*
 * Wraps an annotation and, at construction, turns its point list into rectangles, one per group of
 * four consecutive points; the other properties are plain slots that other code fills in.
 */
using DraneZo;
using GalnoRas.Annotation.Models;
using GalnoRas.Annotation.Models.AnnotationModels;
using GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties;
using System.Collections.Generic;

namespace GalnoRas.Annotation.Projects.Diagram.Models
{
    public class AnnotationExtended
    {
        public AnnotationExtended(AnnotationBase annotation)
        {
            Annotation = annotation;
            CreateRectangles();
        }

        public AnnotationBase Annotation { get;  }

        public List<DraneZo.Rectangle> WordRectangles { get; private set; }

        public List<AnnotatedFragment> Fragments { get; set; }

        public int? Begin { get; set; }
        public int? End { get; set; }
        public Portion FirstPortion { get; set; }
        public Portion AfterLastPortion { get; set; }


        private void CreateRectangles()
        {
            List<DraneZo.Point> points = new List<DraneZo.Point>();
            // The cast requires the annotation to implement IPoints; otherwise the cast yields
            // null and the loop throws.
            foreach (GalnoRas.Annotation.Models.Point point in (Annotation as IPoints).Points)
            {
                points.Add(new DraneZo.Point(point.X, point.Y));
            }
            WordRectangles = new List<DraneZo.Rectangle>();
            for (int i = 0; i < points.Count; i += 4)
            {
                // Each rectangle uses the first and fourth point of its group, so eight points
                // give two rectangles, from points 0 and 3 and then from 4 and 7; a trailing group
                // of fewer than four points throws on points[i + 3].
                WordRectangles.Add(new DraneZo.Rectangle(points[i].X, points[i].Y, points[i + 3].X, points[i + 3].Y, true));
            }
        }
    }
}
