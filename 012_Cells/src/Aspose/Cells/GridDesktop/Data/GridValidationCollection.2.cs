using System;
using System.Collections;

namespace Aspose.Cells.GridDesktop.Data {
	/// <summary>
	/// Summary description for GridValidationCollection.
	/// </summary>
	public class GridValidationCollection {
		private ColumnList validations;
		private Worksheet sheet;
		private ArrayList items;

		/// <summary>
		/// Keeps items parallel to the underlying list: position i in items wraps validations[i],
		/// and every add, remove and clear updates both.
		/// </summary>
		internal GridValidationCollection(Worksheet sheet,ColumnList list){
			this.validations = list;
			this.sheet = sheet;

			this.items = new ArrayList ();
			for(int i = 0;i < list.Count;i++){
				this.items.Add(new GridValidation(this.validations[i]));
			}
		}
		/// <summary>
		/// This method add a validation to the collection.
		/// </summary>
		/// <param name="validation">The validation to add.</param>
		/// <returns>The index for added validation.</returns>
		public int Add(GridValidation validation){
			// A fresh wrapper is stored rather than the argument, so later changes to the passed
			// object are not tracked through the collection.
			int index = this.validations.AddSegmentPoints(validation.dataValidation);
			this.items.Add(new GridValidation(this.validations[index]));
			return index;
		}
		
		/// <summary>
		/// This mehtod Add a new New validation to the collection.
		/// </summary>
        /// <returns>The new added validation.</returns>
		public GridValidation Add() {
			int index = this.validations.AppendNew();
			GridValidation retVal = new GridValidation(this.validations[index]);
			this.items.Add(retVal);
			return retVal;
		}		

		/// <summary>
		/// Add a new New validation to the collection.
		/// </summary>
		/// <param name="cellname">cell's name</param>
		/// <returns>The new added validation.</returns>
		public GridValidation Add(string cellname){
			GridValidation retVal = this.Add();
			retVal.AddACell(cellname);
			return retVal;
		}

		/// <summary>
		/// Add a new New validation to the collection.
		/// </summary>
		/// <param name="row">cell's row index</param>
		/// <param name="col">cell's column index</param>
		/// <returns>The new added validation.</returns>
        public GridValidation Add(int row, int col)
        {
            GridValidation retVal = this.Add();
            retVal.AddACell(row, col);
            return retVal;
        }

		/// <summary>
		/// This method clear the valid item.
		/// </summary>
		public void Clear(){
			this.validations.Clear();
			this.items.Clear();
		}

		/// <summary>
		/// This method remove the validation at the index from the collection.
		/// </summary>
		/// <param name="index">The index of the validation to remove.</param>
		public void RemoveAt(int index){
			this.validations.RemoveAt(index);
			this.items.RemoveAt(index);
		}

		/// <summary>
		/// This property return a validation by index.
		/// </summary>
		public GridValidation this[int index]{
			get{
				// A null underlying entry clears the wrapper at that index in place, so later
				// items keep their pairing with validations.
				if(this.validations[index] != null){
					return ( GridValidation ) this.items[index];
				}else{
					this.items[index] = null;
					return null;
				}
			}
		}

		/// <summary>
		/// This property return the validation by row and column .
		/// </summary>
		public GridValidation this[int row, int column] {
            get {
                // The first rule whose areas contain the cell wins; if none does, the column-keyed
                // store is used as a fallback.
                for (int n = 0; n < Count; n++)
                {
                    GridValidation vali = this[n];
                    if (vali != null)
                    {
                        ArrayList al = vali.AreaList;
                        int arCnt = al.Count;
                        for (int t = 0; t < arCnt; t++)
                        {
                            GridCellArea area = (GridCellArea)al[t];
                            if (area.Contains(row, column))
                            {
                                return vali;
                            }
                        }
                    }
                }
                return (GridValidation)this.sheet.columnKeyedStore[column];
            }
		}

		/// <summary>
		/// This property return the count of validation.
		/// </summary>
		public int Count {
			get {
				return this.validations.Count;
			}
		}

		public void Add(string cellName, bool isRequired, string regEx){
			int row,col;
			this.sheet.ParseCellName(cellName,out row,out col);
			this.Add(row,col,isRequired,regEx);
		}

		public void Add(int row,int col,ICustomValidation customValidation){
			// Reuses any rule already covering the cell, so the custom validation may be attached
			// to a rule that spans other cells too.
			GridValidation gv = this[row,col];
			if (gv == null) {
				gv = this.Add(row,col);
			}
			gv.CustomValidation = customValidation;
			this.sheet.GridDesktop.Invalidate();
		}

		public void Add(int row,int col,bool isRequired,string regEx){
			// Unlike the custom-validation overload, this always creates a new rule, even if one
			// already covers the cell.
			GridValidation gv = this.Add (row,col);
			gv.IsRequired = isRequired;
			gv.RegEx = regEx;
			// Repaints the grid so the new rule's effect is shown.
			this.sheet.GridDesktop.Invalidate();
		}

		public void Add(string cellName,ICustomValidation customValidation){
			GridValidation gv = this.Add(cellName);
			gv.CustomValidation = customValidation;
			this.sheet.GridDesktop.Invalidate();
		}
	}
}
