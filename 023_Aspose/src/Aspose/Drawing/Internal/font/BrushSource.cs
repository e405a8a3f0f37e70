/*
 * Abstract base for objects that supply a System.Drawing.Brush and must also implement cloning and
 * disposal.
 */
using System;
using Aspose.Drawing.ImageOptions;
using Aspose.Drawing;
using System.Numerics;

namespace Aspose.Drawing.Internal.font
{
	internal abstract class BrushSource : System.ICloneable, System.IDisposable
	{
		public abstract System.Drawing.Brush GetBrush();
		public abstract object Clone();
		public abstract void Dispose();
		protected BrushSource() : base()
		{
		}
	}

}
