/*
 * Adds row-completion calls, for one row or a given count, to buffer processing.
 */
namespace Aspose.PSD
{
	public interface IAdvancedBufferProcessor : IBufferProcessor
	{
		void FinishRow();
		void FinishRows(int rowsCount);
	}
}
