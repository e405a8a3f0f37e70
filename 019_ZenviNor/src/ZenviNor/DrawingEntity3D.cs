using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace ZenviNor
{
    /// <summary>
    /// Represents a drawing entity in a 3D model.
    /// </summary>
    [ComVisible(false)]
    public class DrawingEntity3D : IDrawingEntity
    {
        /// <summary>
        /// Holds the wrapped node; Id and Childs read through to it on every access, so later
        /// changes to the node show up here.
        /// </summary>
        internal readonly CadNode _garmenixNode3D;

        /// <summary>
        /// Internal so wrappers are only created from existing nodes.
        /// </summary>
        internal DrawingEntity3D(CadNode garmenixNode3D)
        {
            _garmenixNode3D = garmenixNode3D;
        }

        /// <summary>
        /// The entity ID.
        /// </summary>
        public string Id => _garmenixNode3D.Id;

        /// <summary>
        /// List of child IDrawingEntity objects.
        /// </summary>
        public IEnumerable<IDrawingEntity> Childs => _garmenixNode3D.Children.Select(i => new DrawingEntity3D(i));
    }
}
