/*
 * Keeps undo and redo history as two ChangeStack instances of WorksheetViewState. Record pushes a
 * new state onto the undo stack and empties the redo stack. Undo pops a state, calls End and moves
 * it to the redo stack, and Redo does the reverse with Begin. States recorded between BeginMark
 * and EndMark carry the mark counter as their revision, so UndoMark and RedoMark can move a run of
 * equal-revision states as one step.
 */
using System;


using Aspose.Cells.GridDesktop;
using Aspose.Cells.GridDesktop.Data;


namespace Aspose.Cells.GridDesktop
{
    public class UndoManager
    {
        bool enabled;	// the flag	
        internal bool isRecordingChanges = false;	// the flag
        /// <summary>
        /// The revision given to states recorded while a mark is open; it starts at 0 and only
        /// BeginMark raises it.
        /// </summary>
        uint markCounter = 0;
        bool isMarking = false;	// the flag

        ChangeStack redoStack = new ChangeStack();	// the stack
        ChangeStack undoStack = new ChangeStack();	// the stack

        internal UndoManager()
        {
        }

        internal void Record(WorksheetViewState a)
        {
            // A null state is ignored. Any new record empties the redo stack, so history that was
            // undone before it can no longer be redone.
            if (a != null)
            {
                if (this.isMarking)
                {
                    a.revision = this.markCounter;
                }
                this.redoStack.Clear();
                this.undoStack.Push(a);
            }
        }

        /// <summary>
        /// Moving the state onto the undo stack lets Undo reverse it later. An
        /// InvalidOperationException is written to the console and swallowed, so callers see no
        /// error.
        /// </summary>
        public void Redo()
        {
            WorksheetViewState state;
            try
            {
                if (this.redoStack.Count() > 0)
                {
                    WorksheetViewState next = this.redoStack.Pop();
                    if (next != null)
                    {
                        state = next;
                        state.Begin();
                        this.undoStack.Push(state);
                    }
                }
            }
            catch (InvalidOperationException ex)
            {
                string text = ex.Message;
                Console.WriteLine(text);
                return;
            }
        }

        /// <summary>
        /// Calls End on the top state before moving it to the redo stack, mirroring Redo.
        /// </summary>
        public void Undo()
        {
            WorksheetViewState state;
            try
            {
                if (this.undoStack.Count() > 0)
                {
                    WorksheetViewState next = this.undoStack.Pop();
                    if (next != null)
                    {
                        state = next;
                        state.End();
                        this.redoStack.Push(state);
                    }
                }
            }
            catch (InvalidOperationException ex)
            {
                string text = ex.Message;
                Console.WriteLine(text);
                return;
            }
        }

        public void RedoMark()
        {
            uint num = 0u;
            WorksheetViewState state;
            try
            {
                num = 0u;
                do
                {
                    if (this.redoStack.Count() > 0)
                    {
                        WorksheetViewState next = this.redoStack.Peek();
                        if (next != null)
                        {
                            state = next;
                            // num takes the revision of the first state seen, and the loop keeps
                            // moving states while the top matches it. Example: tops with revisions
                            // 3, 3, 3, then 2 move the three 3s, then the 2 resets num to 0 and
                            // ends the loop. A first state with revision 0 moves alone, since num
                            // stays 0 and the loop stops after one pass.
                            if (num == 0u)
                            {
                                uint edmUtilValue = state.revision;
                                num = edmUtilValue;
                            }
                            if (state.revision == num)
                            {
                                this.redoStack.Pop();
                                state.Begin();
                                this.undoStack.Push(state);
                            }
                            else
                            {
                                num = 0u;
                            }
                        }
                    }
                    else
                    {
                        // An empty stack ends the loop.
                        num = 0u;
                    }
                }
                while (num > 0u);
            }
            catch (InvalidOperationException ex)
            {
                Console.WriteLine(ex.Message);
                return;
            }
        }

        /// <summary>
        /// Runs the same loop as RedoMark over the undo stack, calling End and pushing onto redo,
        /// so a group undone here comes back whole with RedoMark.
        /// </summary>
        public void UndoMark()
        {
            uint num = 0u;
            WorksheetViewState state;
            try
            {
                num = 0u;
                do
                {
                    if (this.undoStack.Count() > 0)
                    {
                        WorksheetViewState next = this.undoStack.Peek();
                        if (next != null)
                        {
                            state = next;
                            if (num == 0u)
                            {
                                uint edmUtilValue = state.revision;
                                num = edmUtilValue;
                            }
                            if (state.revision == num)
                            {
                                this.undoStack.Pop();
                                state.End();
                                this.redoStack.Push(state);
                            }
                            else
                            {
                                num = 0u;
                            }
                        }
                    }
                    else
                    {
                        num = 0u;
                    }
                }
                while (num > 0u);
            }
            catch (InvalidOperationException ex)
            {
                Console.WriteLine(ex.Message);
                return;
            }
        }

        public void ClearStack()
        {
            this.ClearRedoStack();
            this.ClearUndoStack();
        }

        internal void ClearRedoStack()
        {
            this.redoStack.Clear();
        }

        internal void ClearUndoStack()
        {
            this.undoStack.Clear();
        }

        public int RedoStepsCount
        {
            get
            {
                return this.redoStack.Count();
            }
        }

        public int UndoStepsCount
        {
            get
            {
                return this.undoStack.Count();
            }
        }

        public int UndoStackSize
        {
            get
            {
                return this.undoStack.GetCapacity();
            }
            set
            {
                // Values of zero or less are ignored; the size applies to the undo stack only.
                if (value > 0)
                {
                    this.undoStack.SetCapacity(value);
                }
            }
        }

        public bool Enabled
        {
            get
            {
                return this.enabled;
            }
            set
            {
                this.enabled = value;
            }
        }

        public void BeginChanges()
        {
            this.isRecordingChanges = true;
        }

        public void EndChanges()
        {
            this.isRecordingChanges = false;
        }

        /// <summary>
        /// Each mark gets a new counter value, so separate marks form separate groups; EndMark does
        /// not reset the counter.
        /// </summary>
        public void BeginMark()
        {
            this.markCounter++;
            this.isMarking = true;
        }

        public void EndMark()
        {
            this.isMarking = false;
        }

        internal void RecordCellChange(Worksheet a, int b, int e)
        {
            // Passes worksheet a and the ints b and e to both stacks, so states held in either one
            // are told of the change.
            this.undoStack.NotifyCellChange(a, b, e);
            this.redoStack.NotifyCellChange(a, b, e);
        }

    }
}
