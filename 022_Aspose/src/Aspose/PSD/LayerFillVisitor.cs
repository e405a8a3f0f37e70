/*
 * Abstract visitor with one Apply overload for OSType structures and one for fill settings, both
 * supplied by subclasses.
 */
using Aspose.PSD.FileFormats.Psd.Layers.FillSettings;
using Aspose.PSD.FileFormats.Psd.Layers.LayerResources;

namespace Aspose.PSD
{
	internal abstract class LayerFillVisitor
	{
		public abstract void Apply(OSTypeStructure structure);

		public abstract void Apply(BaseFillSettings settings);

		protected LayerFillVisitor()
		{
		}
	}
}
