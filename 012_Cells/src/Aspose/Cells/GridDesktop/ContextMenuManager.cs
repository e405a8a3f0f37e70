/*
 * Wraps a ContextMenuStrip given to the constructor and keeps, for each manager, a record of which
 * menu commands are available. Each MenuItemAvailable_ property reads or writes one MenuCommand
 * entry in a shared MenuAvailability object. MenuItemAvailable_All writes to that object with a
 * single flag. UpdateVisibility combines the record with a flag from the caller to set one item's
 * Visible state, so an item can show only when its command is available. The setters only pass
 * flags to MenuAvailability and touch no ToolStripMenuItem, so a change reaches the strip only
 * when UpdateVisibility is later called for the matching item.
 */
using System;
using Aspose.Cells.GridDesktop;
using System.Diagnostics;
using System.Windows.Forms;

namespace Aspose.Cells.GridDesktop
{
	/// <summary>
	///	Contains the menu item instances and enable their availability. Call ContextMenu
	///	property to return the ContextMenuStrip object.
	/// </summary>
	public class ContextMenuManager
	{

		/// <summary>
		///	This property will return a customized ContextMenuStrip object for you.
		/// </summary>
		public ContextMenuStrip ContextMenu
		{
			get
			{
				// Returns the same strip reference that was handed to the constructor, so changes
				// made through this property affect the caller's strip itself.
				return this.contextMenu;
			}
		}

		/// <summary>
		/// The method does not check that menu and operationType belong together, so callers must
		/// pair each item with its own command.
		/// </summary>
		internal void UpdateVisibility(ToolStripMenuItem menu, MenuCommand operationType, bool value)
		{
			// Availability wins over the requested visibility: once Cut is made unavailable, a
			// call with value true still hides the Cut item.
			if (!this.m_collectionOperationType.Contains(operationType))
			{
				menu.Visible = false;
				return;
			}
			// For an available command the caller decides, so passing false hides the item even
			// though its command is available.
			menu.Visible = value;
		}
		/// <summary>
		/// Every availability property follows this pattern: the getter asks the one-argument
		/// Contains overload of MenuAvailability, and the setter passes the command together with
		/// the new flag to its two-argument overload.
		/// </summary>
		public bool MenuItemAvailable_Cut
		{
			get
			{
				return this.m_collectionOperationType.Contains(MenuCommand.Cut);
			}
			set
			{
				this.m_collectionOperationType.Contains(MenuCommand.Cut, value);
			}
		}
		public bool MenuItemAvailable_Copy
		{
			get
			{
				return this.m_collectionOperationType.Contains(MenuCommand.Copy);
			}
			set
			{
				this.m_collectionOperationType.Contains(MenuCommand.Copy, value);
			}
		}
		public bool MenuItemAvailable_Paste
		{
			get
			{
				return this.m_collectionOperationType.Contains(MenuCommand.Paste);
			}
			set
			{
				this.m_collectionOperationType.Contains(MenuCommand.Paste, value);
			}
		}
		public bool MenuItemAvailable_Separator1
		{
			get
			{
				return this.m_collectionOperationType.Contains(MenuCommand.Separator1);
			}
			set
			{
				this.m_collectionOperationType.Contains(MenuCommand.Separator1, value);
			}
		}
		public bool MenuItemAvailable_AddRow
		{
			get
			{
				// AddRow reads and writes the MenuCommand.Row entry, so code looking for a command
				// named AddRow will not find one.
				return this.m_collectionOperationType.Contains(MenuCommand.Row);
			}
			set
			{
				this.m_collectionOperationType.Contains(MenuCommand.Row, value);
			}
		}
		public bool MenuItemAvailable_Insert
		{
			get
			{
				return this.m_collectionOperationType.Contains(MenuCommand.Insert);
			}
			set
			{
				this.m_collectionOperationType.Contains(MenuCommand.Insert, value);
			}
		}
		public bool MenuItemAvailable_InsertRow
		{
			get
			{
				return this.m_collectionOperationType.Contains(MenuCommand.InsertRow);
			}
			set
			{
				this.m_collectionOperationType.Contains(MenuCommand.InsertRow, value);
			}
		}
		public bool MenuItemAvailable_InsertColumn
		{
			get
			{
				return this.m_collectionOperationType.Contains(MenuCommand.InsertColumn);
			}
			set
			{
				this.m_collectionOperationType.Contains(MenuCommand.InsertColumn, value);
			}
		}
		public bool MenuItemAvailable_Delete
		{
			get
			{
				return this.m_collectionOperationType.Contains(MenuCommand.Delete);
			}
			set
			{
				this.m_collectionOperationType.Contains(MenuCommand.Delete, value);
			}
		}
		public bool MenuItemAvailable_DeleteRow
		{
			get
			{
				return this.m_collectionOperationType.Contains(MenuCommand.DeleteRow);
			}
			set
			{
				this.m_collectionOperationType.Contains(MenuCommand.DeleteRow, value);
			}
		}
		public bool MenuItemAvailable_DeleteColumn
		{
			get
			{
				return this.m_collectionOperationType.Contains(MenuCommand.DeleteColumn);
			}
			set
			{
				this.m_collectionOperationType.Contains(MenuCommand.DeleteColumn, value);
			}
		}
		public bool MenuItemAvailable_ClearContents
		{
			get
			{
				return this.m_collectionOperationType.Contains(MenuCommand.ClearContents);
			}
			set
			{
				this.m_collectionOperationType.Contains(MenuCommand.ClearContents, value);
			}
		}
		public bool MenuItemAvailable_Separator2
		{
			get
			{
				return this.m_collectionOperationType.Contains(MenuCommand.Separator2);
			}
			set
			{
				this.m_collectionOperationType.Contains(MenuCommand.Separator2, value);
			}
		}
		public bool MenuItemAvailable_InsertComment
		{
			get
			{
				return this.m_collectionOperationType.Contains(MenuCommand.InsertComment);
			}
			set
			{
				this.m_collectionOperationType.Contains(MenuCommand.InsertComment, value);
			}
		}
		public bool MenuItemAvailable_DeleteComment
		{
			get
			{
				return this.m_collectionOperationType.Contains(MenuCommand.DeleteComment);
			}
			set
			{
				this.m_collectionOperationType.Contains(MenuCommand.DeleteComment, value);
			}
		}
		public bool MenuItemAvailable_Separator3
		{
			get
			{
				return this.m_collectionOperationType.Contains(MenuCommand.Separator3);
			}
			set
			{
				this.m_collectionOperationType.Contains(MenuCommand.Separator3, value);
			}
		}
		public bool MenuItemAvailable_FormatCells
		{
			get
			{
				return this.m_collectionOperationType.Contains(MenuCommand.FormatCells);
			}
			set
			{
				this.m_collectionOperationType.Contains(MenuCommand.FormatCells, value);
			}
		}
		public bool MenuItemAvailable_Hyperlink
		{
			get
			{
				return this.m_collectionOperationType.Contains(MenuCommand.Hyperlink);
			}
			set
			{
				this.m_collectionOperationType.Contains(MenuCommand.Hyperlink, value);
			}
		}
		public bool MenuItemAvailable_EditHyperlink
		{
			get
			{
				return this.m_collectionOperationType.Contains(MenuCommand.EditHyperlink);
			}
			set
			{
				this.m_collectionOperationType.Contains(MenuCommand.EditHyperlink, value);
			}
		}
		public bool MenuItemAvailable_OpenHyperlink
		{
			get
			{
				return this.m_collectionOperationType.Contains(MenuCommand.OpenHyperlink);
			}
			set
			{
				this.m_collectionOperationType.Contains(MenuCommand.OpenHyperlink, value);
			}
		}
		public bool MenuItemAvailable_RemoveHyperlink
		{
			get
			{
				return this.m_collectionOperationType.Contains(MenuCommand.RemoveHyperlink);
			}
			set
			{
				this.m_collectionOperationType.Contains(MenuCommand.RemoveHyperlink, value);
			}
		}
		public bool MenuItemAvailable_Hide
		{
			get
			{
				// Hide and UnHide read and write the HideRowColumn and UnhideRowColumn commands.
				return this.m_collectionOperationType.Contains(MenuCommand.HideRowColumn);
			}
			set
			{
				this.m_collectionOperationType.Contains(MenuCommand.HideRowColumn, value);
			}
		}
		public bool MenuItemAvailable_UnHide
		{
			get
			{
				return this.m_collectionOperationType.Contains(MenuCommand.UnhideRowColumn);
			}
			set
			{
				this.m_collectionOperationType.Contains(MenuCommand.UnhideRowColumn, value);
			}
		}
		/// <summary>
		/// Write-only: the flag goes to the overload of Contains that takes only a bool and no
		/// command, so reading the state back needs the getters for each command.
		/// </summary>
		public bool MenuItemAvailable_All
		{
			set
			{
				this.m_collectionOperationType.Contains(value);
			}
		}

		#region s
		/// <summary>
		/// Internal, so only code in this assembly creates managers; availability starts as
		/// whatever a new MenuAvailability holds.
		/// </summary>
		internal ContextMenuManager(ContextMenuStrip contextMenu)
		{
			this.contextMenu = contextMenu;
		}
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private ContextMenuStrip contextMenu;
		/// <summary>
		/// Created with the manager and never reassigned in this class, so all getters, setters and
		/// UpdateVisibility share one availability record for the manager's lifetime.
		/// </summary>
		[DebuggerBrowsable(DebuggerBrowsableState.Never)] private MenuAvailability m_collectionOperationType = new MenuAvailability();
		#endregion
	}
}
