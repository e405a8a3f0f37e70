/*
 * Keeps a worksheet's protection options as sixteen allow flags, a plain password and a lazily
 * created PasswordVerifier2 that holds the hash state. Each flag is reached through a Get/Set pair
 * and an obsolete property that read and write the same field, so both routes always agree.
 * ReadProtectionFlags fills thirteen of the flags from bits of a binary record, and CopyFrom
 * duplicates the whole state. The password members either set a hash through SetPassword or
 * inspect and verify what the verifier holds.
 */
using System;
using System.ComponentModel;

internal sealed class SheetProtection
	{
		/// <summary>
		/// The flags from here through allowUsingPivotTable start false, so a new instance forbids
		/// these actions until they are set or read from a record.
		/// </summary>
		private bool allowDeletingColumn;

		private bool allowDeletingRow;

		private bool allowFiltering;

		private bool allowFormattingCell;

		private bool allowFormattingColumn;

		private bool allowFormattingRow;

		private bool allowInsertingColumn;

		private bool allowInsertingHyperlink;

		private bool allowInsertingRow;

		private bool allowSorting;

		private bool allowUsingPivotTable;

		/// <summary>
		/// These five start true, so editing content, objects and scenarios and selecting either
		/// kind of cell are allowed by default. ReadProtectionFlags never changes the three editing
		/// flags.
		/// </summary>
		private bool allowEditingContent = true;

		private bool allowEditingObject = true;

		private bool allowEditingScenario = true;

		private bool allowSelectingUnlockedCell = true;

		private bool allowSelectingLockedCell = true;

		/// <summary>
		/// Plain text as last passed to SetPassword; CopyFrom carries it over, but nothing in this
		/// class derives it back from a hash.
		/// </summary>
		private string password;

		/// <summary>
		/// Null until a hash or verifier is needed; while null, the hash getters return zero and
		/// VerifyPassword accepts only null or empty input.
		/// </summary>
		internal PasswordVerifier2 PasswordHashState = null;

		internal SheetProtection()
		{
		}

		/// <summary>
		/// Creates the verifier on first request, so after this call VerifyPassword delegates to it
		/// instead of using the null-or-empty rule.
		/// </summary>
		internal PasswordVerifier2 GetPasswordHashObject()
		{
			if (this.PasswordHashState == null)
			{
				this.PasswordHashState = new PasswordVerifier2();
			}
			return this.PasswordHashState;
		}

		/// <summary>
		/// Replaces the verifier with the object given, without copying it; passing null brings
		/// back the null-or-empty password rule.
		/// </summary>
		internal void SetPasswordHashObject(PasswordVerifier2 a)
		{
			this.PasswordHashState = a;
		}

		/// <summary>
		/// Copies every flag and the password. The verifier is rebuilt as a new object filled by
		/// its own CopyFrom, so later changes to the source's verifier do not reach this instance,
		/// and a null source verifier clears this one.
		/// </summary>
		public void CopyFrom(SheetProtection a)
		{
			this.allowDeletingColumn = a.allowDeletingColumn;
			this.allowDeletingRow = a.allowDeletingRow;
			this.allowEditingContent = a.allowEditingContent;
			this.allowEditingObject = a.allowEditingObject;
			this.allowEditingScenario = a.allowEditingScenario;
			this.allowFiltering = a.allowFiltering;
			this.allowFormattingCell = a.allowFormattingCell;
			this.allowFormattingColumn = a.allowFormattingColumn;
			this.allowFormattingRow = a.allowFormattingRow;
			this.allowInsertingColumn = a.allowInsertingColumn;
			this.allowInsertingHyperlink = a.allowInsertingHyperlink;
			this.allowInsertingRow = a.allowInsertingRow;
			this.allowSorting = a.allowSorting;
			this.allowUsingPivotTable = a.allowUsingPivotTable;
			this.password = a.password;
			if (a.PasswordHashState != null)
			{
				this.PasswordHashState = new PasswordVerifier2();
				this.PasswordHashState.CopyFrom(a.PasswordHashState);
			}
			else
			{
				this.PasswordHashState = null;
			}
			this.allowSelectingLockedCell = a.allowSelectingLockedCell;
			this.allowSelectingUnlockedCell = a.allowSelectingUnlockedCell;
		}

		/// <summary>
		/// Reads thirteen flags from bytes 19 and 20 of a; arrays shorter than 23 bytes leave every
		/// flag as it was. Byte 19 bits 4 through 128 give formatting cell, column and row, then
		/// inserting column, row and hyperlink. Byte 20 bits 1 through 64 give deleting column and
		/// row, selecting locked cells, sorting, filtering, pivot tables and selecting unlocked
		/// cells.
		/// </summary>
		internal void ReadProtectionFlags(byte[] a)
		{
			if (a.Length < 23)
			{
				return;
			}
			if ((a[20] & 64) == 0)
			{
				this.allowSelectingUnlockedCell = false;
			}
			else
			{
				this.allowSelectingUnlockedCell = true;
			}
			// Setting the locked-cell bit also forces unlocked selection on, overriding bit 64
			// read above. So a[20]=4 gives both true, a[20]=64 gives only unlocked, and a[20]=0
			// gives both false. This check must stay after the unlocked one, or the override is
			// lost.
			if ((a[20] & 4) == 0)
			{
				this.allowSelectingLockedCell = false;
			}
			else
			{
				this.allowSelectingLockedCell = true;
				this.allowSelectingUnlockedCell = true;
			}
			// Each remaining check writes either true or false, so the record fully decides these
			// flags, whatever they held before.
			if ((a[19] & 4) == 0)
			{
				this.allowFormattingCell = false;
			}
			else
			{
				this.allowFormattingCell = true;
			}
			if ((a[19] & 8) == 0)
			{
				this.allowFormattingColumn = false;
			}
			else
			{
				this.allowFormattingColumn = true;
			}
			if ((a[19] & 16) == 0)
			{
				this.allowFormattingRow = false;
			}
			else
			{
				this.allowFormattingRow = true;
			}
			if ((a[19] & 32) == 0)
			{
				this.allowInsertingColumn = false;
			}
			else
			{
				this.allowInsertingColumn = true;
			}
			if ((a[19] & 64) == 0)
			{
				this.allowInsertingRow = false;
			}
			else
			{
				this.allowInsertingRow = true;
			}
			if ((a[19] & 128) == 0)
			{
				this.allowInsertingHyperlink = false;
			}
			else
			{
				this.allowInsertingHyperlink = true;
			}
			if ((a[20] & 1) == 0)
			{
				this.allowDeletingColumn = false;
			}
			else
			{
				this.allowDeletingColumn = true;
			}
			if ((a[20] & 2) == 0)
			{
				this.allowDeletingRow = false;
			}
			else
			{
				this.allowDeletingRow = true;
			}
			if ((a[20] & 8) == 0)
			{
				this.allowSorting = false;
			}
			else
			{
				this.allowSorting = true;
			}
			if ((a[20] & 16) == 0)
			{
				this.allowFiltering = false;
			}
			else
			{
				this.allowFiltering = true;
			}
			// The early return only ends the method, since the pivot flag is the last one read.
			if ((a[20] & 32) == 0)
			{
				this.allowUsingPivotTable = false;
				return;
			}
			this.allowUsingPivotTable = true;
		}

		/// <summary>
		/// Like every Get/Set pair in this class, it reads or writes the field directly, with no
		/// validation or change notification.
		/// </summary>
		public bool GetAllowDeletingColumn()
		{
			return this.allowDeletingColumn;
		}

		public void SetAllowDeletingColumn(bool a)
		{
			this.allowDeletingColumn = a;
		}

		/// <summary>
		/// Obsolete alias over the same field as GetAllowDeletingColumn and SetAllowDeletingColumn;
		/// the other obsolete Allow properties below follow the same pattern.
		/// </summary>
		[Obsolete("Use Protection.AllowDeletingColumn property instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[InternalUse]
		public bool AllowDeletingColumn
		{
			get
			{
				return this.allowDeletingColumn;
			}
			set
			{
				this.allowDeletingColumn = value;
			}
		}

		public bool GetAllowDeletingRow()
		{
			return this.allowDeletingRow;
		}

		public void SetAllowDeletingRow(bool a)
		{
			this.allowDeletingRow = a;
		}

		[Obsolete("Use Protection.AllowDeletingRow property instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[InternalUse]
		public bool AllowDeletingRow
		{
			get
			{
				return this.allowDeletingRow;
			}
			set
			{
				this.allowDeletingRow = value;
			}
		}

		public bool GetAllowFiltering()
		{
			return this.allowFiltering;
		}

		public void SetAllowFiltering(bool a)
		{
			this.allowFiltering = a;
		}

		[Obsolete("Use Protection.AllowFiltering property instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[InternalUse]
		public bool AllowFiltering
		{
			get
			{
				return this.allowFiltering;
			}
			set
			{
				this.allowFiltering = value;
			}
		}

		public bool GetAllowFormattingCell()
		{
			return this.allowFormattingCell;
		}

		public void SetAllowFormattingCell(bool a)
		{
			this.allowFormattingCell = a;
		}

		[Obsolete("Use Protection.AllowFormattingCell property instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[InternalUse]
		public bool AllowFormattingCell
		{
			get
			{
				return this.allowFormattingCell;
			}
			set
			{
				this.allowFormattingCell = value;
			}
		}

		public bool GetAllowFormattingColumn()
		{
			return this.allowFormattingColumn;
		}

		public void SetAllowFormattingColumn(bool a)
		{
			this.allowFormattingColumn = a;
		}

		[Obsolete("Use Protection.AllowFormattingColumn property instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[InternalUse]
		public bool AllowFormattingColumn
		{
			get
			{
				return this.allowFormattingColumn;
			}
			set
			{
				this.allowFormattingColumn = value;
			}
		}

		public bool GetAllowFormattingRow()
		{
			return this.allowFormattingRow;
		}

		public void SetAllowFormattingRow(bool a)
		{
			this.allowFormattingRow = a;
		}

		[Obsolete("Use Protection.AllowFormattingRow property instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[InternalUse]
		public bool AllowFormattingRow
		{
			get
			{
				return this.allowFormattingRow;
			}
			set
			{
				this.allowFormattingRow = value;
			}
		}

		public bool GetAllowInsertingColumn()
		{
			return this.allowInsertingColumn;
		}

		public void SetAllowInsertingColumn(bool a)
		{
			this.allowInsertingColumn = a;
		}

		[Obsolete("Use Protection.AllowInsertingColumn property instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[InternalUse]
		public bool AllowInsertingColumn
		{
			get
			{
				return this.allowInsertingColumn;
			}
			set
			{
				this.allowInsertingColumn = value;
			}
		}

		public bool GetAllowInsertingHyperlink()
		{
			return this.allowInsertingHyperlink;
		}

		public void SetAllowInsertingHyperlink(bool a)
		{
			this.allowInsertingHyperlink = a;
		}

		[Obsolete("Use Protection.AllowInsertingHyperlink property instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[InternalUse]
		public bool AllowInsertingHyperlink
		{
			get
			{
				return this.allowInsertingHyperlink;
			}
			set
			{
				this.allowInsertingHyperlink = value;
			}
		}

		public bool GetAllowInsertingRow()
		{
			return this.allowInsertingRow;
		}

		public void SetAllowInsertingRow(bool a)
		{
			this.allowInsertingRow = a;
		}

		[Obsolete("Use Protection.AllowInsertingRow property instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[InternalUse]
		public bool AllowInsertingRow
		{
			get
			{
				return this.allowInsertingRow;
			}
			set
			{
				this.allowInsertingRow = value;
			}
		}

		public bool GetAllowSorting()
		{
			return this.allowSorting;
		}

		public void SetAllowSorting(bool a)
		{
			this.allowSorting = a;
		}

		[Obsolete("Use Protection.AllowSorting property instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[InternalUse]
		public bool AllowSorting
		{
			get
			{
				return this.allowSorting;
			}
			set
			{
				this.allowSorting = value;
			}
		}

		public bool GetAllowUsingPivotTable()
		{
			return this.allowUsingPivotTable;
		}

		public void SetAllowUsingPivotTable(bool a)
		{
			this.allowUsingPivotTable = a;
		}

		[Obsolete("Use Protection.AllowUsingPivotTable property instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[InternalUse]
		public bool AllowUsingPivotTable
		{
			get
			{
				return this.allowUsingPivotTable;
			}
			set
			{
				this.allowUsingPivotTable = value;
			}
		}

		public bool GetAllowEditingContent()
		{
			return this.allowEditingContent;
		}

		public void SetAllowEditingContent(bool a)
		{
			this.allowEditingContent = a;
		}

		[Obsolete("Use Protection.AllowEditingContent property instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[InternalUse]
		public bool AllowEditingContent
		{
			get
			{
				return this.allowEditingContent;
			}
			set
			{
				this.allowEditingContent = value;
			}
		}

		public bool GetAllowEditingObject()
		{
			return this.allowEditingObject;
		}

		public void SetAllowEditingObject(bool a)
		{
			this.allowEditingObject = a;
		}

		[Obsolete("Use Protection.AllowEditingObject property instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[InternalUse]
		public bool AllowEditingObject
		{
			get
			{
				return this.allowEditingObject;
			}
			set
			{
				this.allowEditingObject = value;
			}
		}

		public bool GetAllowEditingScenario()
		{
			return this.allowEditingScenario;
		}

		public void SetAllowEditingScenario(bool a)
		{
			this.allowEditingScenario = a;
		}

		[Obsolete("Use Protection.AllowEditingScenario property instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[InternalUse]
		public bool AllowEditingScenario
		{
			get
			{
				return this.allowEditingScenario;
			}
			set
			{
				this.allowEditingScenario = value;
			}
		}

		public string GetPassword()
		{
			return this.password;
		}

		/// <summary>
		/// Stores the plain text, then its legacy hash truncated to 16 bits, creating the verifier
		/// if none exists.
		/// </summary>
		public void SetPassword(string a)
		{
			this.password = a;
			this.SetPasswordHash((ushort)LegacyHasher.HashPassword(a));
		}

		/// <summary>
		/// Returns 0 when there is no verifier, or when the legacy hash is nonzero while the
		/// verifier also holds a 20-byte Hash. Otherwise it returns the legacy hash truncated to 16
		/// bits. For example, a legacy hash of 1234 with a null Hash gives 1234, and with a 20-byte
		/// Hash it gives 0.
		/// </summary>
		internal ushort GetPasswordHashValue()
		{
			if (this.PasswordHashState == null)
			{
				return 0;
			}
			int num = this.PasswordHashState.GetLegacyHash();
			if (num != 0 && this.PasswordHashState.Hash != null && this.PasswordHashState.Hash.Length == 20)
			{
				return 0;
			}
			return (ushort)num;
		}

		/// <summary>
		/// Unlike GetPasswordHashValue, returns the truncated legacy hash whatever the Hash array
		/// holds.
		/// </summary>
		internal ushort GetPasswordHashRaw()
		{
			if (this.PasswordHashState != null)
			{
				return (ushort)this.PasswordHashState.GetLegacyHash();
			}
			return 0;
		}

		/// <summary>
		/// Creates the verifier if needed, so even a zero hash leaves a non-null verifier behind.
		/// </summary>
		internal void SetPasswordHash(ushort a)
		{
			if (this.PasswordHashState == null)
			{
				this.PasswordHashState = new PasswordVerifier2();
			}
			this.PasswordHashState.SetLegacyHash((int)a);
		}

		/// <summary>
		/// Returns the legacy hash as a full int without the 16-bit truncation, or 0 when there is
		/// no verifier.
		/// </summary>
		public int GetPasswordHashInt()
		{
			if (this.PasswordHashState == null)
			{
				return 0;
			}
			return this.PasswordHashState.GetLegacyHash();
		}

		/// <summary>
		/// True only when a verifier exists and holds a Password or a Hash array; the legacy hash
		/// value alone is not checked here.
		/// </summary>
		public bool HasPasswordHash()
		{
			if (this.PasswordHashState == null)
			{
				return false;
			}
			if (this.PasswordHashState.Password != null)
			{
				return true;
			}
			return this.PasswordHashState.Hash != null;
		}

		/// <summary>
		/// Without a verifier, only null or empty input passes. With one, the verifier decides,
		/// even when it was created through GetPasswordHashObject.
		/// </summary>
		public bool VerifyPassword(string a)
		{
			if (this.PasswordHashState == null)
			{
				return a == null || a == string.Empty;
			}
			return this.PasswordHashState.VerifyPassword(a);
		}

		public bool GetAllowSelectingLockedCell()
		{
			return this.allowSelectingLockedCell;
		}

		public void SetAllowSelectingLockedCell(bool a)
		{
			this.allowSelectingLockedCell = a;
		}

		/// <summary>
		/// Obsolete alias over allowSelectingLockedCell; setting it leaves the unlocked flag alone,
		/// unlike ReadProtectionFlags.
		/// </summary>
		[Obsolete("Use Protection.AllowSelectingLockedCell property instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[InternalUse]
		public bool AllowSelectingLockedCell
		{
			get
			{
				return this.allowSelectingLockedCell;
			}
			set
			{
				this.allowSelectingLockedCell = value;
			}
		}

		/// <summary>
		/// Plain accessor, and its setter does not touch allowSelectingLockedCell, so code can
		/// reach flag pairs that a record read never produces, such as locked true with unlocked
		/// false.
		/// </summary>
		public bool GetAllowSelectingUnlockedCell()
		{
			return this.allowSelectingUnlockedCell;
		}

		public void SetAllowSelectingUnlockedCell(bool a)
		{
			this.allowSelectingUnlockedCell = a;
		}

		[Obsolete("Use Protection.AllowSelectingUnlockedCell property instead.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[InternalUse]
		public bool AllowSelectingUnlockedCell
		{
			get
			{
				return this.allowSelectingUnlockedCell;
			}
			set
			{
				this.allowSelectingUnlockedCell = value;
			}
		}
	}
