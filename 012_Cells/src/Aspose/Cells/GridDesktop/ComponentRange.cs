/*
 * Fills a shared Cell2 array starting at a fixed offset; WithContext reuses the same array and
 * offset.
 */
namespace Aspose.Cells.GridDesktop
{
	internal sealed class ComponentRange : ConstraintBase, CellReader, Factory, ElementBase
	{
		private readonly Cell2[] cells;
		private readonly int offset;
		public ComponentRange(EvalContext context, Cell2 cell, Cell2[] cells, int offset)
			: base(context, cell)
		{
			this.cells = cells;
			this.offset = offset;
		}
		private ComponentRange(ComponentRange source)
			: base(source.saz, source.sba)
		{
			cells = source.cells;
			offset = source.offset;
		}
		public override ElementBase WithContext(EvalContext context)
		{
			return new ComponentRange(context, sba, cells, offset);
		}
		public void Reset()
		{
		}
		public bool SetCell(int index, Cell2 cell)
		{
			// Each set cell is first passed ped(false), then stored at offset + index; the result
			// is always false.
			cell.ped(false);
			((ResolvedReference)(object)cells[offset + index]).GetDescriptor().rrg = cell;
			return false;
		}
	}
}
