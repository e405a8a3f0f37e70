/*
 * Merges several cursors over one row or one column of count cells into a single cursor that
 * stands on the smallest index any of them holds. IsValidIndex and MoveNext recompute that index,
 * with CurrentIndex2 pointing at the first cursor there and aweg flagging every cursor sitting on
 * it. ComputeBounds computes bounds lazily, and Slice, CreateIterator and CreateSequence carry
 * them into their copies, returning an EmptyView once the bounds show no cells.
 */
using System;
using System.Runtime.CompilerServices;
using System.Linq;
internal sealed class ListNode : CombinedBranch {
 private readonly bool columnWise;
 private readonly int count;
 private bool boundsComputed=false;
 private int minIndex;
 private int maxIndex;
 public ListNode(ICursor[] cursors,CellReader reader,EvalContext context) : base(cursors, reader, context) {columnWise=awed[0].IsColumnWise();
  count=awed[0].CellCount();}
 public ListNode(ICursor[] cursors,CellReader reader,EvalContext context,Cell2 cell) : base(cursors, reader, context) {columnWise=awed[0].IsColumnWise();
  count=awed[0].CellCount();
  awef=cell;}
 /// <summary>
 /// Takes the orientation as given instead of from the first cursor, so CreateIterator can flip it.
 /// </summary>
 ListNode(ICursor[] cursors,CellReader reader,EvalContext context,Cell2 cell,bool isColumnWise) : base(cursors, reader, context) {columnWise=isColumnWise;
  count=awed[0].CellCount();
  awef=cell;}
 public override ICursor Slice(EvalContext context) {
  if(boundsComputed&&maxIndex<0) {
   return new EmptyView(MinValue(),Context(),columnWise?count:1,columnWise?1:count,IsSparse());
  }
  var node=new ListNode(BindAll(context),(CellReader)(object)((ElementBase)awee).ktj(context),context,awef,columnWise) {boundsComputed=boundsComputed};
  if(boundsComputed) {
   node.minIndex=minIndex;
   node.maxIndex=maxIndex;
  }
  return node;
 }
 public override ICursor CreateIterator() {
  if(boundsComputed&&maxIndex<0) {
   // Swaps the empty shape's row and column counts and builds the copy with !columnWise, turning a
   // column into a row and back.
   return new EmptyView(MinValue(),Context(),columnWise?1:count,columnWise?count:1,IsSparse());
  }
  var node=new ListNode(ResolveAll(),(CellReader)(object)((ElementBase)awee).ktj(awec),awec,awef,!columnWise) {boundsComputed=boundsComputed};
  if(boundsComputed) {
   node.minIndex=minIndex;
   node.maxIndex=maxIndex;
  }
  return node;
 }
 public override ICursor CreateSequence() {
  if(boundsComputed&&maxIndex<0) {
   return new EmptyView(MinValue(),Context(),columnWise?count:1,columnWise?1:count,IsSparse());
  }
  var node=new ListNode(ResolveAllAlt(),(CellReader)(object)((ElementBase)awee).ktj(awec),awec,awef,columnWise) {boundsComputed=boundsComputed};
  if(boundsComputed) {
   // Bounds are mirrored against count-1. For example, count 10 with min 2 and max 5 gives min 4 and
   // max 7.
   node.minIndex=count-1-maxIndex;
   node.maxIndex=count-1-minIndex;
  }
  return node;
 }
 /// <summary>
 /// Only the coordinate along the list's axis counts; the other one is ignored.
 /// </summary>
 public override bool Contains(int row,int column) {
  var node=this;
  return node.IsValidIndex(columnWise?row:column);
 }
 public override bool IsValidIndex(int index) {
  // Fast path for when the leading cursor already sits on the requested index.
  if(CurrentIndex2<awed.Length&&index==awed[CurrentIndex2].CurrentIndex()) {
   return true;
  }
  this.LastResult=null;
  var best=count;
  CurrentIndex2=0;
  // Example with count 10 and cursors landing on 7, 3 and 3: best drops to 7 with leader 0, then
  // to 3 with the leader moved to 1 after skq is called over the earlier flags, and cursor 2 ties,
  // so it is flagged too.
  for(var i=0;i<awed.Length;i++) {
   var cursor=this.awed[i];
   if(cursor.IsValidIndex(index)) {
    ExcludedMask[i]=true;
    var difference=cursor.CurrentIndex()-best;
    if(difference>0) {
     aweg[i]=false;
    }
    else {
     aweg[i]=true;
     if(difference<0) {
      best+=difference;
      if(CurrentIndex2<i) {
       aweg.skq(this.CurrentIndex2, i, false);
       this.CurrentIndex2=i;
      }
     }
    }
   }
   else {
    // A cursor whose IsValidIndex fails is cleared in both masks; if it was the leader, the leader
    // moves on.
    ExcludedMask[i] = false;
    aweg[i] = false;
    if(CurrentIndex2==i) {
     CurrentIndex2++;
    }
   }
  }
  // True while some cursor still has a position.
  return CurrentIndex2<awed.Length;
 }
 public override bool MoveNext() {
  ICursor cursor;
  // awek holds a pending cursor. If that cursor is still marked in ExcludedMask, the whole set is
  // repositioned at its index; otherwise the move fails.
  if(awek>-1) {
   cursor=this.awed[awek];
   if(ExcludedMask[this.awek]) {
    awek=-1;
    return this.IsValidIndex(cursor.CurrentIndex());
   }
   this.awek=-1;
   return false;
  }
  LastResult=null;
  var best=count;
  this.CurrentIndex2=0;
  int difference;
  for(var i=0;i<awed.Length;i++) {
   cursor=this.awed[i];
   // Only cursors flagged on the previous index advance; the rest keep their place and compete
   // with their current index.
   if(aweg[i]) {
    if(cursor.MoveNext()) {
     difference=cursor.CurrentIndex()-best;
     if(difference>0) {
      aweg[i]=false;
     }else if(difference<0) {
      best+=difference;
      if(this.CurrentIndex2<i) {
       this.aweg.skq(CurrentIndex2, i, false);
       this.CurrentIndex2=i;
      }
     }
    }
    else {
     this.ExcludedMask[i]=false;
     this.aweg[i]=false;
     if(this.CurrentIndex2==i) {
      this.CurrentIndex2++;
     }
    }
   }
   else {
    // A cursor that was not advanced but is still marked in ExcludedMask takes part with its
    // current index, and a tie or lower index flags it.
    if(ExcludedMask[i]) {
     difference=cursor.CurrentIndex()-best;
     if(difference==0) {
      aweg[i]=true;
     }else if(difference<0) {
      aweg[i]=true;
      best+=difference;
      if(CurrentIndex2<i) {
       aweg.skq(CurrentIndex2, i, false);
       CurrentIndex2=i;
      }
     }
    }
    else if(CurrentIndex2==i) {
     CurrentIndex2++;
    }
   }
  }
  return CurrentIndex2<awed.Length;
 }
 public override ICursor Column(int index) {
  var node=this;
  if(node.columnWise) {
   var source=this;
   var row=index;
   var wrapper=new ScalarTensorWrapper(source.GetValue(row,0),((ElementBase)awee).ktj());
   return wrapper;
  }
  return this;
 }
 public override ICursor GetRow(int index) {
  var node=this;
  if(node.columnWise) {
   var source=this;
   return source;
  }
  var target=this;
  var column=index;
  var wrapper=new ScalarTensorWrapper(target.GetValue(0,column),((ElementBase)awee).ktj());
  return wrapper;
 }
 /// <summary>
 /// Returns itself when no cursor has any cell (maxIndex below 0); otherwise it wraps itself with a
 /// ColumnIterator.
 /// </summary>
 public override ICursor Materialize(EvalContext context) {
  if(!boundsComputed) {
   ComputeBounds();
  }
  if(maxIndex<0) {
   return this;
  }
  return new ViewWrapper(this,new ColumnIterator((ICursor)this,awef),context);
 }
 [SpecialName]
 public override bool IsRowWise() {
  var node=this;
  var rowWise=!node.columnWise;
  return rowWise;
 }
 [SpecialName]
 public override bool IsColumnWise() {
  var node=this;
  var result=node.columnWise;
  return result;
 }
 [SpecialName]
 public override int RowCount() {
  var node=this;
  if(node.columnWise) {
   var source=this;
   var rows=source.count;
   return rows;
  }
  return 1;
 }
 [SpecialName]
 public override int ColumnCount() {
  var node=this;
  if(node.columnWise) {
   return 1;
  }
  var source=this;
  var columns=source.count;
  return columns;
 }
 [SpecialName]
 public override int CellCount() {
  var node=this;
  var cells=node.count;
  return cells;
 }
 [SpecialName]
 public override bool IsFiltered() {
  var node=this;
  var computed=node.boundsComputed;
  return computed;
 }
 [SpecialName]
 public override int FirstRow() {
  // Row bounds are computed only for a column-wise list; a row-wise list reports 0 here.
  if(!columnWise) {
   return 0;
  }
  if(!boundsComputed) {
   ComputeBounds();
  }
  return minIndex;
 }
 [SpecialName]
 public override int LastRow() {
  if(!columnWise) {
   return 0;
  }
  if(!boundsComputed) {
   ComputeBounds();
  }
  return maxIndex;
 }
 [SpecialName]
 public override int FirstColumn() {
  if(columnWise) {
   return 0;
  }
  if(!boundsComputed) {
   ComputeBounds();
  }
  return minIndex;
 }
 [SpecialName]
 public override int LastColumn() {
  if(columnWise) {
   return 0;
  }
  if(!boundsComputed) {
   ComputeBounds();
  }
  return maxIndex;
 }
 /// <summary>
 /// Reads the field without computing bounds, so before ComputeBounds has run this and LastIndex
 /// return 0.
 /// </summary>
 [SpecialName]
 public override int FirstIndex() {
  var node=this;
  var first=node.minIndex;
  return first;
 }
 [SpecialName]
 public override int LastIndex() {
  var node=this;
  var last=node.maxIndex;
  return last;
 }
 /// <summary>
 /// minIndex is the smallest FirstIndex that isn't negative, and maxIndex is the largest LastIndex.
 /// Cursors with (-1,-1), (4,9) and (2,6) give min -1, then 4, then 2, and max 9.
 /// </summary>
 void ComputeBounds() {
  boundsComputed=true;
  var cursor=this.awed[0];
  minIndex=cursor.FirstIndex();
  maxIndex=cursor.LastIndex();
  for(var i=1;i<awed.Length;i++) {
   cursor=this.awed[i];
   if(minIndex<0) {
    minIndex=cursor.FirstIndex();
   }else {
    var first=cursor.FirstIndex();
    if(first > -1 && first < minIndex) {
     minIndex=first;
    }
   }
   maxIndex=Math.Max(maxIndex,cursor.LastIndex());
  }
 }
}
