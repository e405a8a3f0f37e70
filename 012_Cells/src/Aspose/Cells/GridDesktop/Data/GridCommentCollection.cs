using System;
using Aspose.Cells.GridDesktop.Data;
using System.Collections;

namespace Aspose.Cells.GridDesktop.Data
{
	/// <summary>
	/// Represents the collection of Comment objects.
	/// </summary>
	public class GridCommentCollection
	{
		CommentStore cellComments;

		Worksheet worksheet;

        /// <summary>
        /// Gets the Comment object at the index.
        /// </summary>
		public GridComment this [int index]
		{
			get
			{
				// Each lookup builds a new wrapper whose constructor sets the comment visible. The
				// result is null when no comment is stored at this index.
				CommentRecord comment = cellComments[index] ;
				if (comment != null)
					return new GridComment(worksheet, comment);

				return null;
			}
		}
		
		
		/// <summary>
		/// Gets the Comment object by its cell name, i.e, "A1".
		/// </summary>
		public GridComment this[string cellName]
		{
			get
			{
				CommentRecord comment = this.cellComments [cellName] ;
				if (comment != null)
					return new GridComment(worksheet, comment);

				return null;
			}
		}

		/// <summary>
		/// Gets the Comment object by its cell row and cell column.
		/// </summary>
		public GridComment this [int row, int column]
		{
			get
			{
				CommentRecord comment = this.cellComments [row, column] ;
				if (comment != null)
					return new GridComment(worksheet, comment);
				return null;
			}
		}
		

		internal GridCommentCollection(Worksheet worksheet, CommentStore cellComments)
		{
			this.cellComments = cellComments;
			this.worksheet = worksheet;
		}

        /// <summary>
        /// The count of Comment objects in this collection.
        /// </summary>
		public int Count
		{
			get
			{
				return this.cellComments.Count;
			}
		}

        /// <summary>
        /// Gets an Enumerator for this collection.
        /// </summary>
		public IEnumerator GetEnumerator()
		{
			return new GridCommentEnumerator(worksheet, cellComments.GetEnumerator());
		}

        /// <summary>
        /// Adds the Comment object to this collection
        /// </summary>
        /// <param name="row">Comment to be added to the specified row</param>
        /// <param name="column">Comment to be added to the specified colunm</param>
        /// <returns>Index of the Comment object in this collection</returns>
		public int Add(int row, int column)
		{
			// Returns the store's index for the new comment, which the int indexer accepts.
			return this.cellComments.Add (row, column);
		}

        /// <summary>
        /// Adds the Comment object to this collection
        /// </summary>
        /// <param name="cellName">Comment object to be added to the specified cell whose name is cellName</param>
        /// <returns>Index of the Comment object in this collection</returns>
		public int Add (string cellName)
		{
			return this.cellComments.Add (cellName);
		}

        /// <summary>
        /// Removes the specified Comment object.
        /// </summary>
        /// <param name="cellName">Comment object to be removed to the specified cell</param>
		public void RemoveAt(string cellName)
		{
			// Removes straight from the store, with no undo entry and no repaint.
			this.cellComments.RemoveAt(cellName);
		}

        /// <summary>
        /// Removes the specified Comment object.
        /// </summary>
        /// <param name="row">Comment to be removed to the specified row of comment object, index starts from 0 </param>
        /// <param name="column">Comment to be removed to the specified column of comment object, index starts from 0 </param>
		public void RemoveAt(int row, int column)
		{
			this.cellComments.RemoveAt(row, column);
		}

        /// <summary>
        /// Clears  comments
        /// </summary>
		public void Clear()
		{
			// Removes every comment without recording undo.
			this.cellComments.Clear();
		}

        /// <summary>
        /// Adds Comment.
        /// </summary>
        /// <param name="cellName">Comment object to be added to the specified cell whose name</param>
        /// <param name="text">Text of comment to be added</param>
		public void Add(string cellName, string text)
		{
			int row, col;
			// Converts a cell name such as "A1" into a row and column.
			this.worksheet.ParseCallName(cellName, out row, out col);
			// Public adds never record undo.
			AddComment(row, col, text, false);
		}

        internal GridComment AddComment(int row, int col, string text, bool recordUndo)
        {
            //Add
            int index = Add(row, col);

            GridComment comment = this[index];
            comment.Text = text;

            // Runs on every add, after the text has been set.
            this.worksheet.ReleaseDrawingObjects();

            // Undo is recorded only when the grid has undo enabled and the caller passed
            // recordUndo as true.
            if (this.worksheet.GridDesktop.EnableUndo && recordUndo)
            {
                UndoCommentAdd undoAdd = UndoCommentAdd.CreateUndoInfo(this.worksheet, comment);
                this.worksheet.GridDesktop.UndoManager.Add(undoAdd);
            }

            return comment;
        }


        internal void RemoveComment(int row, int col, bool recordUndo)
        {
            // The wrapper is fetched before removal because it keeps the record reference. That
            // lets the undo entry hold the removed comment's data.
            GridComment comment = this[row, col];
            this.RemoveAt(row, col);

            if (this.worksheet.GridDesktop.EnableUndo && recordUndo)
            {
                UndoCommentRemove undoDelete = UndoCommentRemove.CreateUndoInfo(this.worksheet, comment);
                this.worksheet.GridDesktop.UndoManager.Add(undoDelete);
            }

            // Repaints after every removal, whether or not undo was recorded.
            this.worksheet.GridDesktop.Invalidate();
        }

        /// <summary>
        /// Adds Comment object.
        /// </summary>
        /// <param name="row">Comment to be added to the specified row</param>
        /// <param name="column">Comment to be added to the specified column</param>
        /// <param name="text">Text of comment</param>
		public void Add (int row, int column, string text)
		{
			// Never records undo. Only AddComment with recordUndo set to true does.
			AddComment(row, column, text, false);
		}

        /// <summary>
        /// Removes the specified comment object.
        /// </summary>
        /// <param name="row">Comment to be removed from the specified row of comment  object to be removed</param>
        /// <param name="col">Comment to be removed from the specified column of comment  object to be removed</param>
		public void Remove (int row, int col)
		{
			// Removes straight from the store. Unlike RemoveComment, it adds no undo entry and
			// does not repaint.
			this.cellComments.RemoveAt(row, col);
		}
	}
}
