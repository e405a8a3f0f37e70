/*
 * Keeps Worksheet wrappers in InnerList in step with a CacheKey sheet store, one wrapper per store
 * entry at the same index. Adding, inserting, copying and removing first call RemoveReservedSheet,
 * then change the store, mirror the change in InnerList and notify the grid through cdwq. Adds,
 * inserts and copies then make the new sheet active. The active index lives only in the store.
 * Name lookups ignore case and give null or -1 when nothing matches.
 */
using System;
using System.Collections;

namespace Aspose.Cells.GridDesktop {
public class WorksheetCollection : System.Collections.CollectionBase {

   /// <summary>
   /// Sheet store that every mutating method changes first; InnerList index i must keep wrapping
   /// sheets[i].
   /// </summary>
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
   private CacheKey sheets;

   /// <summary>
   /// Owning grid, used for change notification, messages and formula runs.
   /// </summary>
   [System.Diagnostics.DebuggerBrowsable(System.Diagnostics.DebuggerBrowsableState.Never)]
   private GridDesktop grid;



   /// <summary>
   /// Wraps each store sheet in order, which sets up the index alignment with the store from the
   /// start.
   /// </summary>
   internal WorksheetCollection(GridDesktop gridControl, CacheKey sourceSheets) {
      sheets = sourceSheets;
      grid = gridControl;

      for(int i = 0; i < sourceSheets.Count; ++i) {
         this.InnerList.Add(new Worksheet(grid, sheets[i]));
      }
   }

   internal Worksheet GetSheetAt(int index) {
       return (Worksheet) this.InnerList[index];
   }

   public Worksheet this[int index] {
      get {
         return this.GetSheetAt(index);
      }
   }

   public Worksheet this[string sheetName] {
      get {
         return this.GetSheetByName(sheetName);
      }
   }

    internal Worksheet GetSheetByName(string name) {
      int index = this.FindSheetIndex(name);
      return index != -1?this.GetSheetAt(index):null;
   }

    /// <summary>
    /// Linear scan comparing upper-cased names, returning the first match. For example, "sheet1"
    /// finds "Sheet1". A null name gives -1 without scanning.
    /// </summary>
    internal int FindSheetIndex(string name) {
      if(name == null) {
         return -1;
      } else {
         int count = this.InnerList.Count;

         for(int i = 0; i < count; ++i) {
            if(this.GetSheetAt(i).Name.ToUpper() == name.ToUpper()) {
               return i;
            }
         }

         return -1;
      }
   }

   /// <summary>
   /// Reads the sheet's own Index property rather than searching InnerList.
   /// </summary>
   public int IndexOf(Worksheet sheet) {
       return  sheet.Index;
   }

   /// <summary>
   /// Only when csi.ahxs() holds, deletes the sheet with a fixed table name from the store, and its
   /// wrapper too if it was found. Callers run this before computing indexes.
   /// </summary>
   private void RemoveReservedSheet() {
        if(csi.ahxs()) {
           int index = this.sheets.wno(StringTable.buhs(-1669541341));
           this.sheets.wnd(StringTable.buhs(-1669541341));
           if(index != -1) {
              this.InnerList.RemoveAt(index);
           }
        }
   }

   private void NotifySheetsChanged() {
      this.grid.cdwq();
   }

   /// <summary>
   /// The wrapper is appended, so alignment holds only when wnz places the new sheet last in the
   /// store.
   /// </summary>
   public int Add() {
      this.RemoveReservedSheet();
      int index = this.sheets.wnz();
      this.InnerList.Add(new Worksheet(this.grid, this.sheets[index]));
      this.NotifySheetsChanged();
      this.ActiveSheetIndex = index;
      return index;
   }

   public Worksheet Add(string sheetName) {
      this.RemoveReservedSheet();
      Worksheet sheet = new Worksheet(this.grid, this.sheets.woa(sheetName));
      this.InnerList.Add(sheet);
      this.NotifySheetsChanged();
      this.ActiveSheetIndex = sheet.Index;
      return sheet;
   }

   /// <summary>
   /// The active index is read before anything is removed. It drops by one when an earlier sheet
   /// goes, so the same sheet stays active. Example: active 3, remove 1 gives 2; remove 5 keeps 3.
   /// Removing the active sheet itself skips the update.
   /// </summary>
   public void RemoveAt(int index) {
      int activeIndex = this.ActiveSheetIndex;
      this.RemoveReservedSheet();
      this.sheets.woe(index);
      this.InnerList.RemoveAt(index);
      this.NotifySheetsChanged();
      if(index != activeIndex) {
         this.ActiveSheetIndex = index < activeIndex ? activeIndex - 1 : activeIndex;
      }

   }

   /// <summary>
   /// Same active-index shift, but skipped when the name is not found (index -1). The grid is still
   /// notified in that case.
   /// </summary>
   public void RemoveAt(string name) {
      int activeIndex = this.ActiveSheetIndex;
      this.RemoveReservedSheet();
      int index = this.sheets.wno(name);
      this.sheets.wnd(name);
      if(index != -1) {
         this.InnerList.RemoveAt(index);
      }

      this.NotifySheetsChanged();
      if(index != -1 && index != activeIndex) {
         this.ActiveSheetIndex = index < activeIndex ? activeIndex - 1 : activeIndex;
      }

   }

   public void SetVisible(string name, bool v) {
      int index = this.sheets.wno(name);
      this.sheets[index].aqme(v, true);
   }

   /// <summary>
   /// Any failure inside the try becomes a new Exception with a message from cdwg, and the original
   /// is dropped. An unknown name gives sourceIndex -1, so this[-1] throws and ends up there.
   /// </summary>
   public int AddCopy(string sheetName) {
      int copyIndex = -1;

      this.RemoveReservedSheet();
      try {
         int sourceIndex = this.FindSheetIndex(sheetName);
         copyIndex = this.sheets.wnx(sheetName);
         Worksheet copy = new Worksheet(this.grid, this.sheets[copyIndex]);
         copy.ColumnsCount = this[sourceIndex].ColumnsCount;
         copy.RowsCount = this[sourceIndex].RowsCount;
         this.InnerList.Add(copy);
      } catch(Exception) {
         throw new Exception(this.grid.cdwg(StringTable.buhs(-1669530255)));
      }

      this.NotifySheetsChanged();
      if(copyIndex != -1) {
         this.ActiveSheetIndex = copyIndex;
      }

      return copyIndex;
   }

   /// <summary>
   /// Unlike the name overload, errors here propagate without wrapping.
   /// </summary>
   public int AddCopy(int srcSheetIndex) {
      this.RemoveReservedSheet();
      int copyIndex = this.sheets.wog(srcSheetIndex);
      Worksheet copy = new Worksheet(this.grid, this.sheets[copyIndex]);
      copy.ColumnsCount = this[srcSheetIndex].ColumnsCount;
      copy.RowsCount = this[srcSheetIndex].RowsCount;
      this.InnerList.Add(copy);
      this.NotifySheetsChanged();
      this.ActiveSheetIndex = copyIndex;
      return copyIndex;
   }

   public void Clear() {
      this.sheets.woe();
      this.InnerList.Clear();
   }

   /// <summary>
   /// The store and InnerList both take the new sheet at the same index, so the later positions
   /// shift together.
   /// </summary>
   public Worksheet Insert(int index, string sheetName) {
      this.RemoveReservedSheet();
      Worksheet sheet = new Worksheet(this.grid, this.sheets.wmv(index, cgd.Memory, sheetName));
      this.InnerList.Insert(index, sheet);
      this.NotifySheetsChanged();
      this.ActiveSheetIndex = index;
      return sheet;
   }

   /// <summary>
   /// Swaps in the store first, then swaps the two wrappers to match.
   /// </summary>
   public void SwapSheet(int sheetIndex1, int sheetIndex2) {
      this.sheets.wmw(sheetIndex1, sheetIndex2);
      object first = this.InnerList[sheetIndex1];
      this.InnerList[sheetIndex1] = this.InnerList[sheetIndex2];
      this.InnerList[sheetIndex2] = first;
   }

   public int ActiveSheetIndex {
      get {
         return this.sheets.wnu();
      }
      set {
         this.sheets.wmx(value);
      }
   }

    public void CalculateFormula() {
       this.grid.RunAllFormulas();
    }

   /// <summary>
   /// Reads give null when there is no store, and writes are then ignored.
   /// </summary>
   public string DefaultFontName {
      get {
          return this.sheets == null ? null : this.sheets.wnn().boyd().bllm().bpec();
      }
      set {
          if(this.sheets != null) {
             this.sheets.wnn().boyd().bllm().bpec(value);
          }

      }
   }

   /// <summary>
   /// Builds a fresh GridNameCollection over the store's name list on every read.
   /// </summary>
   public Aspose.Cells.GridDesktop.Data.GridNameCollection Names {
      get {
         NameList nameList = this.sheets.wne();
         Aspose.Cells.GridDesktop.Data.GridNameCollection names = new Aspose.Cells.GridDesktop.Data.GridNameCollection(nameList, this.grid.cdnk);
         return names;
      }
   }

   public void Remove(int index) {
      this.RemoveAt(index);
   }

   public void Insert(int index) {
      string sheetName = this.GetNewSheetName();
      this.Insert(index, sheetName);
   }

   /// <summary>
   /// Numbers start at Count+1 and count up until the name is unused. For example, with 3 sheets
   /// and the name ending in 4 taken, it tries 4 and then returns 5.
   /// </summary>
   private string GetNewSheetName() {
      string name = StringTable.buhs(-1669545441);
      int number = this.Count;
      do {
         ++number;
         name = StringTable.buhs(-1669545441) + number.ToString();
      } while(!this.IsNameUnused(name));

      return name;
   }

   /// <summary>
   /// Uses the case-insensitive lookup, so a name differing only in case counts as used.
   /// </summary>
   private bool IsNameUnused(string name) {
      return this[name] == null;
   }

   /// <summary>
   /// The wrapper is taken out and then reinserted at destSheetIndex, counted in the shortened
   /// list. For example, with A B C D, moving 0 to 2 gives B C A.
   /// </summary>
   public void MoveTo(int movedSheetIndex, int destSheetIndex) {
      this.sheets.wmv(movedSheetIndex, destSheetIndex);
      Worksheet moved = this[movedSheetIndex];
      this.InnerList.RemoveAt(movedSheetIndex);
      this.InnerList.Insert(destSheetIndex, moved);
   }

   internal CellFormat CreateSheetsView() {
       return new CellFormat(this.sheets);
   }

   /// <summary>
   /// For each sheet in turn, refreshes its filters and updates its content flag before disposing
   /// its shapes and pictures.
   /// </summary>
   internal void PrepareSheets() {
      for(int i = 0; i < this.Count; ++i) {
         this[i].RefreshAllFilters();
         this[i].UpdateHasContent();
         this[i].DisposeShapesAndPictures();
      }

   }

   internal void FinalizeSheets() {
      for(int i = 0; i < this.Count; ++i) {
         this[i].ReleaseShapesAndPictures();
      }

   }

   /// <summary>
   /// Acts only when csi.ahxs() holds and the store and wrapper counts differ. It then deletes the
   /// store's last sheet if its aqmq() matches a fixed table string.
   /// </summary>
   internal void TrimExtraSheet() {
      if(csi.ahxs() && this.Count != this.sheets.Count) {
         int lastIndex = this.sheets.Count - 1;
         if(this.sheets[lastIndex].aqmq() == StringTable.buhs(-1669586243)) {
            this.sheets.woe(lastIndex);
         }
      }

   }
}
}
