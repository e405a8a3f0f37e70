/*
 * Keeps a list of GridValidation wrappers in step with the worksheet's validation records: adds,
 * removals and clearing touch both lists at the same index, and Count comes from the records.
 * Lookup by cell scans each validation's areas in order and falls back to the worksheet's
 * per-column validations. The convenience Add overloads create a validation for one cell, set its
 * options and repaint the grid.
 */
using Aspose.Cells;
using Aspose.Cells.GridDesktop;
using System.Collections;


namespace Aspose.Cells.GridDesktop.Data
{
	// GridValidation的集合。
	//
	public class GridValidationCollection
	{
		// CellValidation的集合。
		//
		private ValidationRecordList records;

		// 工作表对象。
		//
		private Worksheet worksheet;

		// 缓存的GridValidation对象。
		//
		private ArrayList validations;

		internal GridValidationCollection(Worksheet ws,ValidationRecordList arg)
		{
			records=arg;
			worksheet=ws;
			validations=new ArrayList();
			// One wrapper per existing record, so validations[i] corresponds to records[i].
			for(int i=0;i<arg.Count;i++)
			{
				validations.Add(new GridValidation(records[i]));
			}
		}

		public int Add(GridValidation validation)
		{
			// The cached wrapper is a new GridValidation around the added record, not the instance
			// passed in, so settings held only on that instance, such as RegEx, are not carried
			// into the collection.
			int r=records.Add(validation.Record);
			validations.Add(new GridValidation(records[r]));
			return r;
		}

		// 添加新的GridValidtion对象。
		//
		public GridValidation Add()
		{
			int r=records.Add();
			GridValidation gv=new GridValidation(records[r]);
			validations.Add(gv);
			return gv;
		}


		public GridValidation Add(string cellname)
		{
			GridValidation gd=this.Add();
			gd.AddACell(cellname);
			return gd;
		}

		public GridValidation Add(int row,int col)
		{
			GridValidation gd=this.Add();
			gd.AddACell(row,col);
			return gd;
		}

		// 清除所有。
		//
		public void Clear()
		{
			records.Clear();
			validations.Clear();
		}

		// 删除指定位置的对象。
		//
		public void RemoveAt(int index)
		{
			records.RemoveAt(index);
			validations.RemoveAt(index);
		}


		public GridValidation this[int index]
		{
			get
			{
				// When the record at this index is null, the cached wrapper is dropped too and
				// null is returned.
				if(records[index]!=null)
				return (GridValidation)validations[index];
				validations[index]=null;
				return null;
			}
		}

		public GridValidation this[int row,int column]
		{
			get
			{
				int n=this.Count;
				// The first validation in index order with an area containing the cell wins; if
				// none matches, the column-level validation stored for that column is returned.
				for(int i=0;i<n;i++)
				{
					GridValidation gv=this[i];
					if(gv!=null)
					{
						ArrayList arr=gv.AreaList;
						int c=arr.Count;
						for(int j=0;j<c;j++)
						{
							if(((GridCellArea)arr[j]).ContainsPosition(row,column))
							{
								return gv;
							}
						}
					}
				}
				GridValidation rg=(GridValidation)worksheet.ColumnValidations[(object)column];
				return rg;
			}
		}

		public int Count
		{
			get
			{
				return records.Count;
			}
		}
		
		public void Add(string cellName,bool isRequired,string regEx)
		{
			int r,c;
			// The cell name is resolved by the worksheet, then handled like the row and column
			// overload.
			worksheet.GetCellPosition(cellName,out r,out c);
			this.Add(r,c,isRequired,regEx);
		}

		public void Add(int row,int col,ICustomValidation customValidation)
		{
			GridValidation gv=this[row,col];

			worksheet.GridDesktop.Invalidate();
		}

		public void Add(int row,int col,bool isRequired,string regEx)
		{
			// Creates a new validation for the cell even if one already covers it, then repaints
			// the grid.
			GridValidation gv=this.Add(row,col);
			gv.IsRequired=isRequired;
			gv.RegEx=regEx;
			worksheet.GridDesktop.Invalidate();
		}


		public void Add(string cellName,ICustomValidation customValidation)
		{
			GridValidation gv=this.Add(cellName);
			gv.CustomValidation=customValidation;
			worksheet.GridDesktop.Invalidate();
		}
	}
}
