/*
 * Plain holder of a nullable Begin, plus End and Position integers.
 */
namespace GalnoRas.Annotation.Projects.Diagram.Models
{
    public class AnnotationPosition
    {
        public int? Begin { get; set; }
        public int End { get; set; }
        public int Position { get; set; }
    }
}
