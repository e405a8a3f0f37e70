using System;
using Aspose.Cells.GridDesktop.Data;

namespace Aspose.Cells.GridDesktop
{
    /// <summary>
    /// UndoManager manages the Undo and Redo stack, and also provides Undo/Redo methods.
    /// To user or using the UndoManager, you should begin a Mark first, performe all the changes, and then end the Mark
    /// </summary>
    public class UndoManager
    {        
        private bool fieldEnabled;
        internal bool changesInProgress;
        /// <summary>
        /// Starts at 0 and is incremented before use, so the first mark is 1. After uint.MaxValue
        /// marks it wraps to 0, and actions marked 0 are undone one at a time by UndoMark.
        /// </summary>
        private uint fieldMarkNumber;
        private bool fieldIsMarked;
        /// <summary>
        /// Both stacks hold UndoAction items with the most recent on top.
        /// </summary>
        private UndoStack fieldRedoStack = new UndoStack();
        private UndoStack fieldUndoStack = new UndoStack();

        internal UndoManager()
        {
        }

        internal void RecordAction(UndoAction undoRedo)
        {
            if (undoRedo != null)
            {
                // Only actions recorded between BeginMark and EndMark take the current mark
                // number.
                if (this.fieldIsMarked)
                    undoRedo.fieldMarkNumber = this.fieldMarkNumber;
                // Any new action discards the redo history.
                this.fieldRedoStack.Clear();
                this.fieldUndoStack.Push(undoRedo);

            }
        }

        /// <summary>
        /// Redoes the next item in each stack. 
        /// </summary>


        public void Redo()
        {
            UndoAction undoRedo = null;
            try
            {
                if (this.fieldRedoStack.Count > 0)
                {
                    UndoAction nextItem = this.fieldRedoStack.Pop();
                    if (undoRedo == null)
                    {
                        undoRedo = nextItem;
                    }
                    if (undoRedo != null)
                    {
                        // If Redo throws InvalidOperationException, the popped action goes onto
                        // neither stack.
                        undoRedo.Redo();
                        this.fieldUndoStack.Push(undoRedo);
                    }
                }
            }
            catch (InvalidOperationException err)
            {
                string Message = err.Message;
                Console.WriteLine(Message);
                return;
            }   
        }        

        /// <summary>
        /// Undoes the next item in each stack. This a a single undo operation
        /// </summary>

        public void Undo()
        {
            UndoAction undoRedo = null;
            try
            {
                if (this.fieldUndoStack.Count > 0)
                {
                    UndoAction nextItem = this.fieldUndoStack.Pop();
                    if (undoRedo == null)
                    {
                        undoRedo = nextItem;
                    }
                    if (undoRedo != null)
                    {
                        // If Undo throws InvalidOperationException, the popped action goes onto
                        // neither stack.
                        undoRedo.Undo();
                        this.fieldRedoStack.Push(undoRedo);
                    }
                }
            }
            catch (InvalidOperationException err)
            {
                string Message = err.Message;
                Console.WriteLine(Message);
                return;
            }
        }

        /// <summary>
        /// Redo a block of changes
        /// </summary>

        public void RedoMark()
        {
            uint markStartIndex = 0;
            UndoAction undoRedo = null;
            try
            {
                do
                {
                    if (this.fieldRedoStack.Count > 0)
                    {
                        UndoAction nextItem = this.fieldRedoStack.Peek();
                        undoRedo = nextItem;
                        if (undoRedo != null)
                        {

                            // The top item's mark number fixes the group. Items are taken while
                            // their number matches. Example: redo marks 3, 3, 2 from the top redo
                            // both 3s and stop at 2.
                            if (markStartIndex == 0)
                            {
                                markStartIndex = undoRedo.fieldMarkNumber;
                            }

                            // A top item with mark number 0 is handled alone, because the loop
                            // runs again only while markStartIndex is greater than 0.
                            if (undoRedo.fieldMarkNumber == markStartIndex)
                            {

                                this.fieldRedoStack.Pop();
                                undoRedo.Redo();
                                this.fieldUndoStack.Push(undoRedo);
                            }
                            else
                                markStartIndex = 0;

                        }
                        else
                            markStartIndex = 0;
                    }
                    else
                        markStartIndex = 0;

                } while (markStartIndex > 0);
            }
            catch (InvalidOperationException err)
            {

                Console.WriteLine(err.Message);


                return;
            }
        }

        /// <summary>
        /// Undoes a block of changes
        /// </summary>

        public void UndoMark()
        {
            uint markStartIndex = 0;
            UndoAction undoRedo = null;
            try
            {
                do
                {
                    if (this.fieldUndoStack.Count > 0)
                    {
                        UndoAction nextItem = this.fieldUndoStack.Peek();
                        undoRedo = nextItem;
                        if (undoRedo != null)
                        {
                            // Example: undo marks 3, 3, 2 from the top undo the two 3s and leave
                            // the 2 on the stack.
                            if (markStartIndex == 0)
                            {
                                markStartIndex = undoRedo.fieldMarkNumber;
                            }
                            if (undoRedo.fieldMarkNumber == markStartIndex)
                            {
                                // Popped before Undo runs, so a throwing Undo leaves the action on
                                // neither stack.
                                this.fieldUndoStack.Pop();
                                undoRedo.Undo();
                                this.fieldRedoStack.Push(undoRedo);
                            }
                            else
                                markStartIndex = 0;
                        }
                        else
                            markStartIndex = 0;
                    }
                    else
                        markStartIndex = 0;
                } while (markStartIndex > 0);
            }
            catch (InvalidOperationException err)
            {

                Console.WriteLine(err.Message);

                return;
            }
        }


        /// <summary>
        /// Clears the Undo and Redo stacks
        /// </summary>
        public void ClearStack()
        {
            this.ClearRedoStack();
            this.ClearUndoStack();
        }

        /// <summary>
        /// Clears the UndoStack
        /// </summary>
        internal void ClearUndoStack()
        {
            this.fieldUndoStack.Clear();
        }

        /// <summary>
        /// Clears the RedoStack
        /// </summary>
        internal void ClearRedoStack()
        {
            this.fieldRedoStack.Clear();
        }

        /// <summary>
        /// Gets the number of items in the Redo stack
        /// </summary>
        public int RedoStepsCount
        {
            get { return this.fieldRedoStack.Count; }
        }

        /// <summary>
        /// Gets the number of items in the Undo stack
        /// </summary>
        public int UndoStepsCount
        {
            get { return this.fieldUndoStack.Count; }
        }


        /// <summary>
        /// Gets or sets the number of undo steps to keep (i.e. the size of the undo stack)
        /// </summary>
        public int UndoStackSize
        {
            get { return this.fieldUndoStack.Capacity; }

            set
            {
                // Zero or negative values are ignored and the current capacity is kept.
                if (value > 0)
                    this.fieldUndoStack.Capacity = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the UndoManager is enabled 
        /// </summary>
        public bool Enabled
        {
            get { return this.fieldEnabled; }
            // Nothing in this class reads this flag.
            set { this.fieldEnabled = value; }
        }

        /// <summary>
        /// Marks the beginning of a set of changes. You must call EndChanges
        /// to signal the end of the set of changes.
        /// </summary>
        /// 
        public void BeginChanges()
        {
            this.changesInProgress = true;
        }

        /// <summary>
        /// Marks the end of a set of changes. You must call BeginChanges before the first change
        /// </summary>
        public void EndChanges()
        {
            this.changesInProgress = false;
        }


        /// <summary>
        /// Marks the beginning of a mark. You can use this in conjunction with the Undo / Redo Mark functionality.
        /// To Undo or redo an entire mark, you must call EndMark after the changes have been made
        /// </summary>
        public void BeginMark()
        {
            // A second BeginMark without EndMark starts a new number, and later actions join that
            // group.
            this.fieldMarkNumber++;
            this.fieldIsMarked = true;
        }

        /// <summary>
        /// Marks the end of a mark. You must have first called BeginMark
        /// </summary>
        public void EndMark()
        {
            // The number is left unchanged; actions recorded afterwards get no mark number from
            // this manager.
            this.fieldIsMarked = false;
        }

        internal void RecordCellChange(Worksheet worksheet, int cellRow, int cellColumn)
        {
            // Unlike RecordAction, this pushes onto both stacks and leaves the redo history in
            // place.
            this.fieldUndoStack.Push(worksheet, cellRow, cellColumn);
            this.fieldRedoStack.Push(worksheet, cellRow, cellColumn);
        }
    }
}
