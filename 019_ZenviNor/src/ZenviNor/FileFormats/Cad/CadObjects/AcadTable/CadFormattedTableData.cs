/*
 * Holds a table's formatting data: one cell style and a list of merged cell ranges. The
 * constructor fills both, so a new instance can be read and added to without null checks.
 */
using System.Collections.Generic;
using ZenviNor.FileFormats.Cad.CadObjects.AcadTable.TableSubObjects;
using System.Runtime.InteropServices;
namespace ZenviNor.FileFormats.Cad.CadObjects.AcadTable
{
	[ComVisible(false)]
	public class CadFormattedTableData
	{
		private ZenviNor.FileFormats.Cad.CadObjects.TableStyle.CadTableStyleCell cellStyle;
		private List<FormattedTableCellRange> mergedCellRanges;
		public CadFormattedTableData()
		{
			// Both setters accept any value, including null, so these defaults stay non-null only
			// until a caller replaces them.
			CellStyle = new ZenviNor.FileFormats.Cad.CadObjects.TableStyle.CadTableStyleCell();
			MergedCellRanges = new List<FormattedTableCellRange>();
		}
		public ZenviNor.FileFormats.Cad.CadObjects.TableStyle.CadTableStyleCell CellStyle
		{
			get
			{
				return cellStyle;
			}
			set
			{
				cellStyle = value;
			}
		}
		public List<FormattedTableCellRange> MergedCellRanges
		{
			get
			{
				return mergedCellRanges;
			}
			set
			{
				mergedCellRanges = value;
			}
		}
	}
}
