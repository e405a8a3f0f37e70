/*
 * Pairs a Geometry2 transform with a PathData and returns each unchanged. Neither value is checked
 * for null, and neither can be replaced after construction.
 */
namespace ZenbeMex
{
    internal sealed class TransformedPath
    {
        private readonly Geometry2 m_transform;
        private readonly PathData m_path;

        public TransformedPath(Geometry2 transform, PathData path)
        {
            m_transform = transform;
            m_path = path;
        }

        public Geometry2 GetTransform()
        {
            return m_transform;
        }

        public PathData GetPath()
        {
            return m_path;
        }
    }
}
