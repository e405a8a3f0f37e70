/*
 * Exposes a worksheet's comments, stored in an anchor collection, as GridComment wrappers. Lookups
 * by position, cell name or row and column return a new wrapper on each call, or null when nothing
 * is there. The plain Add and Remove methods forward to the collection. AddComment and
 * RemoveCommentWithUndo also refresh or repaint the grid and can record undo entries. The public
 * Add overloads that take text pass undoable false, so those additions never enter undo history.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;

namespace Aspose.Cells.GridDesktop.Data
{
    /// <summary>
	/// Encapsulatates iterations over the collection
	/// </summary>
	#region GridCommentCollection
    public class GridCommentCollection
	{

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private AnchorCollection m_CommentCollection;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Worksheet m_Worksheet;

		internal GridCommentCollection(Worksheet worksheet, AnchorCollection commentCollection)
		{
			m_CommentCollection = commentCollection;
			m_Worksheet = worksheet;
		}

		#region Properties
        public GridComment this[int index]
        {
            get 
            {
                // A missing comment yields null rather than an exception. Each hit builds a fresh
                // wrapper, so Width and Height set on an earlier wrapper are not carried over.
                DiagramShape comment = m_CommentCollection[index];
                if (comment != null)
                {
                    return new GridComment(m_Worksheet, comment);
                }
                else
                {
                    return null;
                }
            }
        }

        public GridComment this[string cellName]
        {
            get 
            {
                DiagramShape comment = m_CommentCollection.FindByAddress(cellName);
                if (comment != null)
                {
                    return new GridComment(m_Worksheet, comment);
                }
                else
                {
                    return null;
                }
            }
        }

        public GridComment this[int row, int column]
        {
            get
            {
                DiagramShape comment = m_CommentCollection.Find(row, column);
                if (comment != null)
                {
                    return new GridComment(m_Worksheet, comment);
                }
                else
                {
                    return null;
                }
            }
        }

        public int Count
        {
            get { return m_CommentCollection.Count; }
        }
		#endregion

        public System.Collections.IEnumerator GetEnumerator()
        {
            return new CommentEnumerator(m_Worksheet, m_CommentCollection.GetEnumerator());
        }

		/// <summary>
		/// Returns the new entry's index, which AddComment uses to fetch the wrapper for it.
		/// </summary>
		public int Add(int row, int column)
		{
			return m_CommentCollection.Add(row, column);
		}

		public int Add(string cellName)
		{
			return m_CommentCollection.AddByAddress(cellName);
		}
		public void RemoveAt(string cellName)
		{
			m_CommentCollection.RemoveByAddress(cellName);
		}
		public void RemoveAt(int row, int column)
		{
			m_CommentCollection.RemoveEntry(row, column);
		}
		public void Clear()
		{
			m_CommentCollection.ResetAll();
		}
        internal GridComment AddComment(int row, int col, string text, bool undoable)
        {
            // The index from Add is read back through the int indexer to get the new comment's
            // wrapper.
            int index = this.Add(row, col);
            GridComment ret = this[index];
            ret.Text = text;
            // Refreshing the worksheet's objects makes the new comment show before any undo entry
            // is recorded.
            m_Worksheet.RefreshObjects();

            if (m_Worksheet.GridDesktop.EnableUndo && undoable)
            {
                // The command is built after the text is set, so it is created from the comment
                // with its text.
                CellCommentCommand e = CellCommentCommand.Create(m_Worksheet, ret);
                m_Worksheet.GridDesktop.UndoManager.RecordUndo(e);
            }

            return ret;
        }
        internal void RemoveCommentWithUndo(int row, int col, bool undoable)
        {
            // The wrapper is fetched before removal so the undo action still has the comment to
            // restore.
            GridComment comment = this[row, col];
            this.RemoveAt(row, col);

            if (m_Worksheet.GridDesktop.EnableUndo && undoable)
            {
                CommentInsertAction e = CommentInsertAction.Create(m_Worksheet, comment);
                m_Worksheet.GridDesktop.UndoManager.RecordUndo(e);
            }
            // Repaints whether or not an undo entry was recorded.
            m_Worksheet.GridDesktop.Invalidate();
        }
		public void Add(String cellName, string text)
		{
			int row;
			int col;
			// Converts the cell name into row and column so it can share the row and column path.
			m_Worksheet.ParseCellName(cellName, out row, out col);
			this.AddComment(row, col, text, false);
		}
		public void Add(int row, int column, string text)
		{
			// Passes undoable false, so these additions cannot be undone.
			this.AddComment(row, column, text, false);
		}
		public void Remove(int row, int col)
		{
			// Same as RemoveAt. It records no undo entry and does not repaint.
			this.RemoveAt(row, col);
		}
	}
	#endregion
}
