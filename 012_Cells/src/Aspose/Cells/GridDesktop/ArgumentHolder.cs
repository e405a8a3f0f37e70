/*
 * Pairs an argument array with a completed flag that callers set.
 */
namespace Aspose.Cells.GridDesktop
{
	internal sealed class ArgumentHolder
	{
		internal object[] values;
		internal bool completed;
		internal ArgumentHolder(object[] values)
		{
			this.values = values;
		}
	}
}
