using Aspose.Drawing;

namespace Aspose.Drawing.Drawing2D
{
	/// <summary>
	/// Represents the internal state of an object created by the <see cref="Aspose.Drawing.Graphics"/> class.
	/// </summary>    
	public class GraphicsState
	{
        /// <summary>
        /// The number given at creation is kept unchanged for the whole life of the object and is
        /// the only data it holds.
        /// </summary>
        private readonly int _state;

        internal GraphicsState(int gstate) 
        {
            _state = gstate;
        }

        /// <summary>
        /// Returns that stored number as is, so two states made from the same number give the same
        /// value.
        /// </summary>
        internal int InternalGetHashCode()
        {
            return _state;
        }
	}
}
