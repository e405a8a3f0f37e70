using Aspose.Cells.GridDesktop.Data;
using Aspose.Cells;
using System;

namespace Aspose.Cells.GridDesktop.Data
{
	/// <summary>
	/// Represents Comment Object.
	/// </summary>
	public class GridComment
	{
		CommentRecord comment;
		Worksheet worksheet;

		bool isOwnStyle;

		/// <summary>
		/// The pixel size lives only in this wrapper, not in the record. Every new wrapper
		/// therefore starts at 140 x 120.
		/// </summary>
		int width = 140;
		int height = 120;
		internal GridComment(Worksheet worksheet, CommentRecord comment)
		{
			this.comment = comment;
			this.worksheet = worksheet;
			// This sets the record's IsVisible to true. As a result, fetching a comment through
			// the collection makes it visible.
			this.Visible = true;
			this.isOwnStyle = false;
		}

		public string Author
		{
			get
			{
				return this.comment.Author;
			}
			set
			{
				this.comment.Author = value;
			}
		}

		internal bool GetFlag()
		{
			return this.isOwnStyle;
		}
		internal void SetFlag( bool isOwn )
		{
			this.isOwnStyle = isOwn;
		}

		/// <summary>
		/// Gets the row of the comment object belongs to.
		/// </summary>
		public int Row
		{
			get
			{
				return this.comment.Row;
			}
		}

		/// <summary>
		/// Gets the column of the comment object belongs to.
		/// </summary>
		public int Column
		{
			get
			{
				return this.comment.Column;
			}
		}

		/// <summary>
		/// Gets the Comment Object's plain text comments.
		/// </summary>
		public string Note
		{
			get
			{
				return comment.Note;
			}
			set
			{
				this.comment.Note = value;
			}
		}

		/// <summary>
		/// Gets the Comment Object's HTML comments.
		/// </summary>
		public string HtmlNote
		{
			get
			{
				return this.comment.HtmlNote;
			}
			set
			{
				this.comment.HtmlNote = value;
			}
		}

		/// <summary>
		/// Gets/Sets a value indicating whether the comment is visible or not.
		/// </summary>
		public bool IsVisible
		{
			get
			{
				return this.comment.IsVisible;
			}

			set
			{
				this.comment.IsVisible = value;
			}
		}

		/// <summary>
		/// Gets/Sets a value indicating whether the comment can be "auto sized" to fit the contents.
		/// </summary>
		public bool AutoSize
		{
			get
			{
				return this.comment.AutoSize;
			}

			set
			{
				this.comment.AutoSize = value;
			}
		}

		/// <summary>
		/// Height of comment using centimeter
		/// </summary>
		public double HeightCM
		{
			get
			{
				return this.comment.HeightCM;
			}
			set
			{
				this.comment.HeightCM = value;
			}
		}

		/// <summary>
		/// Width of comment using centimeter
		/// </summary>
		public double WidthCM
		{
			get
			{
				return this.comment.WidthCM;
			}
			set
			{
				this.comment.WidthCM = value;
			}
		}

		/// <summary>
		/// Width of comment using inch
		/// </summary>
		public double WidthInch
		{
			get
			{
				return this.comment.WidthInch;
			}
			set
			{
				this.comment.WidthInch = value;
			}
		}

		/// <summary>
		/// Height of comment using inch
		/// </summary>
		public double HeightInch
		{
			get
			{
				return this.comment.HeightInch;
			}
			set
			{
				this.comment.HeightInch = value;
			}
		}

		/// <summary>
		/// Same field as Note. Text and Note read and write the same plain-text value.
		/// </summary>
		public string Text
		{
			get { return this.comment.Note; }
			set { this.comment.Note = value; }
		}

		public int Width
		{
			get { return this.width; }
			set
			{
				// Clamped to 20..1000. For example, 5 becomes 20 and 1500 becomes 1000. Height
				// follows the same rule.
				if(value < 20 )
					this.width = 20;
				else if ( value > 1000 )
					this.width = 1000;
				else
					this.width = value;
			}
		}

		public int Height
		{
			get { return this.height; }
			set
			{
				if(value < 20 )
					this.height = 20;
				else if ( value > 1000 )
					this.height = 1000;
				else
					this.height = value;
			}
		}

		internal void ApplyNote( string text, bool recordUndo, bool isHTML )
		{
			SetNoteRecorded( text, recordUndo, isHTML );
		}

		internal void SetNoteRecorded( string text, bool recordUndo, bool isHTML )
		{
			// The old value is read before the write so that the undo entry and the change event
			// both get the old and new text.
			string oldText = isHTML ? this.HtmlNote : this.Note;
			
			if( isHTML == false )
				this.Note = text;
			else
				this.HtmlNote = text;
			
			// An undo entry is added only when undo is enabled, the caller asked for it, and the
			// text actually changed.
			if( this.worksheet.GridDesktop.EnableUndo && recordUndo && oldText != text )
			{
				UndoCommentEdit undocommnt = UndoCommentEdit.CreateUndoInfo( this.worksheet, this, text, oldText, isHTML );
				this.worksheet.GridDesktop.UndoManager.Add(undocommnt);
			}

			//Fire the event
			if( oldText != text )
				this.worksheet.GridDesktop.FireDspChanged( this.Row, this.Column, oldText, text );
		}

		/// <summary>
		/// Gets/Sets a value indicating whether this comment object is visible.
		/// </summary>
		public bool Visible
		{
			// Same record field as IsVisible.
			get
			{
				return this.comment.IsVisible;
			}
			set
			{
				this.comment.IsVisible = value;
			}
		}

		public override bool Equals(object o)
		{
			// Comments are equal when they sit on the same cell, whatever their text.
			GridComment comment = o as GridComment;
			if (comment == null)
				return false;
			return Row == comment.Row && Column == comment.Column;
		}
	}
}
