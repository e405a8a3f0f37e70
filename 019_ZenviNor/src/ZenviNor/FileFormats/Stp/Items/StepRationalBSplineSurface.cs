namespace ZenviNor.FileFormats.Stp.Items
{
    using System.Collections.Generic;

    /// <summary>
    /// Rational B Spline Surface by ISO 10303-41
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public class StepRationalBSplineSurface : StepBSplineSurface
    {
        /// <summary>
        /// Constructor for STP Rational B Spline Surface
        /// </summary>
        public StepRationalBSplineSurface() { }
    
        /// <summary>
        /// Type of the item to recognize one from other
        /// </summary>
        public override StepItemType ItemType => StepItemType.RationalBSplineSurface;

        readonly List<double[]> _weights = new List<double[]>();

        /// <summary>
        /// Weighted data of control points
        /// </summary>
        public List<double[]> WeightsData => _weights;   
        #region Methods

        /// <summary>
        /// Get control points of the surface for writing
        /// </summary>
        /// <returns>Returns values of the item</returns>
        internal override IEnumerable<EqualityHelper> EnumerateNameValues(StepWriter writer)
        {
            // One output row per control point row; a 2 by 3 grid gives two nested lists of three
            // references each.
            EqualityHelper[] rows = new EqualityHelper[this.ControlPointsList.Count];
            for (int i = 0; i < this.ControlPointsList.Count; i++)
            {
                StepCartesianPoint[] points = this.ControlPointsList[i];
                EqualityHelper[] values = new EqualityHelper[points.Length];
                for (int j = 0; j < points.Length; j++)
                    values[j] = writer.ResolveReference(points[j]);
                rows[i] = new Node3(values);
            }
            // Only the control point grid is written here, without base values or weights, so this
            // output does not match what Read consumes.
            yield return new Node3(rows);
        }
        #endregion

        #region Static score methods, used by reader or writer

        /// <summary>
        /// Reader of the STP Rational B Spline Surface implementation by ISO 10303-41
        /// </summary>
        /// <param name="resolver">Reference resolver</param>
        /// <param name="node">Entity values</param>
        internal static StepRationalBSplineSurface Read(StepReferenceResolver resolver, Node3 node)
        {
            var data = new StepRationalBSplineSurface();
            // Only the first value is read, as a list of rows of numeric weights; no other values
            // are taken, so control points stay empty.
            Node3 rows = ValueReaderExtensions.AsArray(node.GetChildren()[0]);
            // Clearing keeps the list to the weights of this record only.
            data.WeightsData.Clear();
            for (int i = 0; i < rows.GetChildren().Count; i++)
            {
                Node3 row = ValueReaderExtensions.AsArray(rows.GetChildren()[i]);
                List<double> weights = new List<double>();
                for (int j = 0; j < row.GetChildren().Count; j++)
                    weights.Add(ValueReaderExtensions.ReadDouble(row.GetChildren()[j]));
                // Rows may differ in length; each is stored as read, so a row of three numbers
                // becomes an array of three doubles.
                data.WeightsData.Add(weights.ToArray());
            }
            return data;
        }

        #endregion
    }
}
