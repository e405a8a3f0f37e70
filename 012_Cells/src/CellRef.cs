/*
 * Holds a reference as three 16-bit indices (module, table, row) and checks it against a workbook
 * or sheet. A value of 65535 in table or row marks it as unresolved. The module index is compared
 * with workbook.bcwr() to tell the workbook's own module apart from entries in workbook.bcwu().
 */
using System;
internal sealed class CellRef {
 internal ushort ModuleIndex;
 internal ushort TableIndex;
 internal ushort RowIndex;
 /// <summary>
 /// Each int is truncated to ushort, so 70000 is stored as 4464 and -1 as 65535.
 /// </summary>
 internal CellRef(int module,int table,int row) {
  ModuleIndex=(ushort)module;
  TableIndex=(ushort)table;
  RowIndex=(ushort)row;
 }
 internal bool IsUnbounded() {
  var cellRef=this;
  // Only true when table and row are equal and both hold 65535.
  if(cellRef.TableIndex==cellRef.RowIndex) {
   var self=this;
   var unbounded=self.RowIndex==65535;
   return unbounded;
  }
  return false;
 }
 internal bool IsUnresolved(Workbook3 workbook) {
  if(TableIndex==65535||RowIndex==65535) {
   return true;
  }
  var index=(int)ModuleIndex;
  if(index!=workbook.bcwr()) {
   if(index>=workbook.bcwu().Count) {
    return true;
   }
   var name=workbook.bcwu()[index];
   if(workbook.bcwu()[(int)this.ModuleIndex].aofs()!=LinkKind.Internal) {
    var row=(int)this.RowIndex;
    // Row 65534 skips the range check against name.aofv().
    if(row!=65534) {
     if(name.aofv()==null||row< 0||row>=name.aofv().Length) {
      return true;
     }
    }
   }
  }
  return false;
 }
 public bool SameAs(CellRef other) {
  var left=other;
  var right=this;
  if(object.ReferenceEquals(left, right)) {
   return true;
  }
  var self=this;
  if(other.ModuleIndex!=(ushort)self.ModuleIndex) {
   return false;
  }
  return other.TableIndex==TableIndex&&other.RowIndex==(int)RowIndex;
 }
 public bool IsOwnedBy(Worksheet3 sheet) {
  var cellRef=this;
  if(cellRef.ModuleIndex!=sheet.workbook.bcwr()) {
   var owner=sheet;
   if(!owner.workbook.bcwu()[(int)ModuleIndex].aofx()) {
    return false;
   }
  }
  return TableIndex==RowIndex&&TableIndex==sheet.orp();
 }
}
