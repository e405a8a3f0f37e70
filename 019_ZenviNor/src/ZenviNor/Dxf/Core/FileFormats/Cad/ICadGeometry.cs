using ZenviNor.FileFormats.Cad;
using ZenviNor.FileFormats.Cad.CadObjects;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZenviNor.Dxf.Core.FileFormats.Cad
{
    /// <summary>
    /// Represents generic CAD geometry interface.
    /// </summary>
    [ComVisible(false)]
    public interface ICadGeometry
    {
        /// <summary>
        /// Gets or sets the start handle.
        /// </summary>
        /// <value>The start handle.</value>
        int StartHandle { get; set; }

        /// <summary>
        /// Converts geometry objects to cad entities.
        /// </summary>
        /// <returns>List&lt;CadEntityBase&gt;.</returns>
        List<CadEntityBase> ConvertGeometryToCadEntities();

        /// <summary>
        /// Calculates the geometry cad entities.
        /// </summary>
        /// <returns>System.Int32.</returns>
        int CalculateGeometryCadEntities();

        /// <summary>
        /// Processes the geometry line type.
        /// </summary>
        /// <param name="ltDict">The lineType dictionary.</param>
        void ProcessGeometryLineType(CadLineTypesDictionary ltDict);

        /// <summary>
        /// Processes the geometry text style.
        /// </summary>
        /// <param name="stylesList">The styles list.</param>
        void ProcessGeometryTextStyle(CadStylesList stylesList);
    }
}
