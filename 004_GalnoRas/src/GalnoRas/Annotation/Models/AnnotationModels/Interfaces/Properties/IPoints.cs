using System.Collections.Generic;

namespace GalnoRas.Annotation.Models.AnnotationModels.Interfaces.Properties
{
    /// <summary>
    /// Defines points for annotations.
    /// </summary>
    public interface IPoints
    {
        /// <summary>
        /// Collection of points. 
        /// </summary>
        List<Point> Points { get; set; }
    }
}
