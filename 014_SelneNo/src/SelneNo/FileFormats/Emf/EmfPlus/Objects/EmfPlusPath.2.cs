/*
 * Holds a path as point flags, an array of points and an array of point types. The point types may
 * be EmfPlusPathPointType or run-length EmfPlusPathPointTypeRle entries. The arrays are set
 * separately, so their lengths are not checked against each other here.
 */
using SelneNo.FileFormats.Emf.EmfPlus.Records;
using SelneNo.FileFormats.Emf.EmfPlus.Consts;

namespace SelneNo.FileFormats.Emf.EmfPlus.Objects
{
    public sealed class EmfPlusPath : EmfPlusGraphicsObjectType
    {
        private EmfPlusPathPointFlags pathPointFlags;
        private PointF[] pathPoints;
        private EmfPlusBasePointType[] pathPointTypes;

        public EmfPlusPath()
        {
        }

        public EmfPlusPathPointFlags PathPointFlags
        {
            get { return this.pathPointFlags; }
            set { this.pathPointFlags = value; }
        }

        public PointF[] PathPoints
        {
            get { return this.pathPoints; }
            set { this.pathPoints = value; }
        }

        public EmfPlusBasePointType[] PathPointTypes
        {
            get { return this.pathPointTypes; }
            set { this.pathPointTypes = value; }
        }
    }
}
