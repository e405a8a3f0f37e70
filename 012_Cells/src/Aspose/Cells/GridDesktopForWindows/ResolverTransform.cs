/*
 * Stores one FieldElement2 and resolves each point by passing that field to the point's kyl
 * method.
 */
using Aspose.Cells.GridDesktopForWindows;

namespace Aspose.Cells.GridDesktopForWindows
{
	internal sealed class ResolverTransform : BaseVisitor
	{
		protected readonly FieldElement2 resolver;

		public ResolverTransform(FieldElement2 field)
		{
			resolver = field;
		}

		public IPoint Resolve(IPoint point)
		{
			return point.kyl(resolver);
		}
	}
}
