/*
 * Holds a STEP B-spline surface: its U and V degrees, knot type and a flat list of control points
 * stored row by row. FromEntity fills the list with empty slots, then has the cache load each
 * point into its own slot. EnumerateItems yields the BsplineSurface property, then the control
 * points in list order.
 */
using System.Collections.Generic;

namespace ZenviNor.FileFormats.Stp.Items
{
    public class StepBsplineSurface : StepSurface
    {
        private readonly StepBsplineSurface surface;
        private int uDegree;
        private int vDegree;
        private List<StepCartesianPoint> controlPoints = new List<StepCartesianPoint>();
        private StepKnotType knotSpec = StepKnotType.Unspecified;

        public StepBsplineSurface()
            : base(string.Empty)
        {
        }

        /// <summary>
        /// The name goes to the base; ControlPointsList starts as a copy of the control points.
        /// </summary>
        public StepBsplineSurface(string name, IEnumerable<StepCartesianPoint> controlPoints)
            : base(name)
        {
            // The points are copied into a new list, which gives FromEntity a list with a fixed
            // number of null slots to fill.
            this.controlPoints = new List<StepCartesianPoint>(controlPoints);
        }

        public List<StepCartesianPoint> ControlPointsList
        {
            get { return this.controlPoints; }
            // The setter keeps the given list itself, not a copy.
            set { this.controlPoints = value; }
        }

        public StepBsplineSurface BsplineSurface
        {
            get { return this.surface; }
        }

        public StepKnotType KnotSpec
        {
            get { return this.knotSpec; }
            set { this.knotSpec = value; }
        }

        public int Udegree
        {
            get { return this.uDegree; }
            set { this.uDegree = value; }
        }

        public int Vdegree
        {
            get { return this.vDegree; }
            set { this.vDegree = value; }
        }

        public override StepItemType ItemType
        {
            get { return StepItemType.BsplineSurface; }
        }

        internal override IEnumerable<StepRepresentationItem> EnumerateItems()
        {
            yield return this.BsplineSurface;
            foreach (var cartesianPoint in this.ControlPointsList)
                yield return cartesianPoint;
        }

        internal static StepBsplineSurface FromEntity(ControlNetSource objectsCache, EntityReference node)
        {
            // Nine parameters are required: parameters 0 and 1 are the degrees and parameter 2 is
            // the nested list of point rows.
            EntityReader.CheckParameters(node, 9);
            var listNode = EntityReader.GetTreeNode(node.GetParameters()[2]);
            // The slot count is the row count times the first row's length; for example, 3 rows of
            // 4 points give 12 null slots.
            var bSpline = new StepBsplineSurface(string.Empty, new StepCartesianPoint[listNode.GetParameters().Count * EntityReader.GetTreeNode(listNode.GetParameters()[0]).GetParameters().Count]);
            bSpline.Name = string.Empty;
            bSpline.Udegree = EntityReader.GetInteger(node.GetParameters()[0]);
            bSpline.Vdegree = EntityReader.GetInteger(node.GetParameters()[1]);
            for (int index = 0; index < listNode.GetParameters().Count; index++)
            {
                var subUNodes = EntityReader.GetTreeNode(listNode.GetParameters()[index]);
                // Row and column are copied into locals so that each callback uses its own values
                // and not the loop variables.
                var row = index;
                for (var subIndex = 0; subIndex < subUNodes.GetParameters().Count; subIndex++)
                {
                    var ind = subIndex;
                    objectsCache.LoadItem(subUNodes.GetParameters()[ind], (BuilderPoint result) =>
                    {
                        // The slot index is the row times that row's length, plus the column; in a
                        // 3-by-4 grid, row 2 column 1 lands at 9.
                        bSpline.ControlPointsList[row * subUNodes.GetParameters().Count + ind] = result;
                    });
                }
            }

            return bSpline;
        }
    }
}
