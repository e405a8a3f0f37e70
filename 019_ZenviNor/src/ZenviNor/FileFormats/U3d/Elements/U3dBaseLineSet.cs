/*
 * Names a line set and holds its points and lines in lists created once and handed out directly,
 * so callers add to them and read them in place. HasPoints reports whether any point is present.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace ZenviNor.FileFormats.U3d.Elements
{
	[ComVisible(false)]
	public class U3dBaseLineSet
    {
        internal string name;
        private readonly List<Vector3F> points;
        private readonly List<U3dLine> lines;
        internal U3dBaseLineSet(string lineSetName)
		{
			name = lineSetName;
			points = new List<Vector3F>();
			lines = new List<U3dLine>();
		}
        internal bool HasPoints()
        {
            return GetPoints().Count > 0;
        }
        internal List<Vector3F> GetPoints()
		{
			return points;
		}
		internal List<U3dLine> GetLines()
		{
			return lines;
		}
	}
}
