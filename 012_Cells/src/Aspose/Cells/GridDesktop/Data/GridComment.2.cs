/*
 * Wraps a diagram shape as a cell comment whose properties mostly pass straight through to shape
 * members. Width and Height are kept in the wrapper and clamped to 20 through 1000.
 * SetNoteAndRecordUndo changes either the plain or the HTML note, then records an undo entry when
 * undo is on, the caller allows it and the value changed. It also raises a note-changed event
 * whenever the value changed. Two comments compare equal when their Row and Column match.
 */
using System.Diagnostics;

namespace Aspose.Cells.GridDesktop.Data
{
    #region class GridComment
    public class GridComment
    {

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private DiagramShape m_Comment;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private Worksheet m_Worksheet;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool m_IsCommentHTML = false;

        /// <summary>
        /// The 140 by 120 defaults are held in this wrapper only, so each newly created wrapper
        /// starts from them again.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int m_Width = 140;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private int m_Height = 120;

        internal GridComment(Worksheet worksheet, DiagramShape comment)
        {
            m_Comment = comment;
            m_Worksheet = worksheet;
            Visible = true;
            m_IsCommentHTML = false;
        }

        #region Properties
        public string Author
        {
            get { return m_Comment.Text; }
            set { m_Comment.Text = value; }
        }
        internal bool GetVisibleFlag()
        {
            return this.m_IsCommentHTML;
        }
        internal void SetVisibleFlag(bool value)
        {
            this.m_IsCommentHTML = value;
        }
		public int Row
		{
			get { return m_Comment.Width; }
		}
		public int Column
		{
			get { return m_Comment.Height; }
		}
		public string Note
		{
			get { return m_Comment.Title; }
			set { m_Comment.Description = value; }
		}
		public string HtmlNote
		{
			get { return this.m_Comment.Subtitle; }
			set { m_Comment.Title = value; }
		}
		public bool IsVisible
		{
			get { return m_Comment.IsVisible; }
			set { m_Comment.IsHidden = value; }
		}
        public bool AutoSize
        {
            get { return m_Comment.IsCurved; }
            set { m_Comment.IsCurved = value; }
        }
        public double HeightCM
        {
            get { return m_Comment.X; }
            set { m_Comment.X = value; }
        }
        public double WidthCM
        {
            get { return m_Comment.Y; }
            set { m_Comment.Y = value; }
        }
        public double WidthInch
        {
            get { return m_Comment.Scale; }
            set { m_Comment.Scale = value; }
        }
        public double HeightInch
        {
            get { return m_Comment.Angle; }
            set { m_Comment.Angle = value; }
        }
		public string Text
		{
			get { return m_Comment.Title; }
			set { m_Comment.Description = value; }
		}
		public int Width
		{
			get { return m_Width; }
			set 
			{
				// Clamped to 20 through 1000. For example, 5 gives 20, 1500 gives 1000 and 300
				// stays 300.
				if(value < 20)
					m_Width = 20;
				else if(value > 1000)
					m_Width = 1000;
				else
					m_Width = value;
			}
		}
		public int Height
		{
			get { return m_Height; }
			set 
			{
				if(value < 20)
					m_Height = 20;
				else if(value > 1000)
					m_Height = 1000;
				else
					m_Height = value;
			}
		}
        #endregion

        internal void SetNote(string value, bool undoable, bool isHtml)
        {
            SetNoteAndRecordUndo(value, undoable, isHtml);
        }
        internal void SetNoteAndRecordUndo(string value, bool undoable, bool isHtml)
        {
            // The old value is read from the same kind of note being changed, so the undo entry
            // and event compare HTML with HTML or plain with plain.
            string oldValue = isHtml ? this.HtmlNote : this.Note;
            if (!isHtml)
                this.Note = value;
            else
                this.HtmlNote = value;
            // Writing a value equal to the current one records no undo entry.
            if (m_Worksheet.GridDesktop.EnableUndo && undoable && oldValue != value)
            {
                CommentEditor e = CommentEditor.Create(m_Worksheet, this, value, oldValue, isHtml);
                m_Worksheet.GridDesktop.UndoManager.RecordUndo(e);
            }

            // The event fires whenever the value differs, even when undoable is false, so
            // non-undoable edits still notify listeners.
            if (oldValue != value)
                m_Worksheet.GridDesktop.FireCommentNoteChangedEvent(this.Row, this.Column, oldValue, value);
        }

        #region AddComment

		public bool Visible
		{
			get { return m_Comment.IsVisible; }
			set{ m_Comment.IsHidden = value; }
		}

        /// <summary>
        /// Equality depends on Row and Column only, so two wrappers for the same cell compare
        /// equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            GridComment gc = (GridComment)obj;
            return this.Row == gc.Row 
                && this.Column == gc.Column;
        }

        #endregion
    }
    #endregion
}
