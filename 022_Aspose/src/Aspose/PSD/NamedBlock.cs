/*
 * A LazyBlock that also carries a name, given at construction and returned by GetName.
 */
namespace Aspose.PSD
{
	internal sealed class NamedBlock : LazyBlock
	{
		protected string name;

		internal NamedBlock(string name, CodestreamSource source, uint start, uint length, uint type)
			: base(source, start, length, type)
		{
			this.name = name;
		}

		public string GetName()
		{
			return name;
		}
	}
}
