/*
 * A name filter whose Verify accepts every name for any document and whose location is empty.
 */
namespace ZenviNor
{
	internal sealed class AcceptAllFilter3 : PrefixedNameFilter
	{
		public override string GetLocation()
		{
			return string.Empty;
		}
		public override bool Verify(IDrawingDocument document, string name)
		{
			return true;
		}
	}
}
