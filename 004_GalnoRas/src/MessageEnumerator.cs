/*
 * Walks a personal storage file depth first and yields each message as a container item. A stack
 * of folder cursors tracks the path from the root. MoveNext first advances the top folder's
 * messages, then descends into its next subfolder, and pops and disposes a folder once both are
 * exhausted. Current builds the item on demand from the top cursor, adding the folder path,
 * message size and selected metadata.
 */
using Aspose.Email.Mapi;
using Aspose.Email.Storage.Pst;
using GalnoRas.Parser.Data;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

internal sealed partial class MessageEnumerator : IEnumerator<ContainerItem>
{
	private readonly IContainerStream _container;
	private PersonalStorage _storage;
	/// <summary>
	/// Null until the first MoveNext, and null again after Reset or Dispose, which lets the next
	/// MoveNext restart from the root folder.
	/// </summary>
	private Stack<FolderCursor> _enumerators;

	public MessageEnumerator(PersonalStorage storage, IContainerStream container)
	{
		if (storage == null)
		{
			throw new ArgumentNullException("storage");
		}
		_storage = storage;
		_container = container;
		_enumerators = null;
	}

	public ContainerItem Current
	{
		get
		{
			// Before the first MoveNext, or after the walk has ended, the stack is null or empty,
			// so Current is null.
			if (_enumerators != null && _enumerators.Count != 0)
			{
				MessageInfo messageInfo = _enumerators.Peek().GetMessagesEnumerator().Current;
				if (messageInfo != null)
				{
					return new ContainerItem(_container, messageInfo.EntryIdString, GetCurrentPath(), GetMessageSize(messageInfo), GetMetadata(messageInfo));
				}
			}
			return null;
		}
	}

	object IEnumerator.Current => Current;

	public void Dispose()
	{
		Dispose(true);
		GC.SuppressFinalize(this);
	}

	public bool MoveNext()
	{
		if (_enumerators == null)
		{
			_enumerators = new Stack<FolderCursor>();
			_enumerators.Push(new FolderCursor(_storage.RootFolder));
		}
		if (_enumerators.Count == 0)
		{
			return false;
		}
		// Messages of a folder are yielded before any of its subfolders are entered.
		if (_enumerators.Peek().GetMessagesEnumerator().MoveNext())
		{
			return true;
		}
		if (_enumerators.Peek().GetFoldersEnumerator().MoveNext())
		{
			FolderInfo folderInfo = _enumerators.Peek().GetFoldersEnumerator().Current;
			_enumerators.Push(new FolderCursor(folderInfo));
			// Recursing re-checks the new top, so an empty subfolder is passed straight through to
			// its own subfolders or popped.
			return MoveNext();
		}
		// Both enumerators of the top folder are exhausted. Recursing continues with the parent's
		// remaining subfolders and returns false once the root has been popped and the stack is
		// empty.
		_enumerators.Pop().Dispose();
		return MoveNext();
	}

	public void Reset()
	{
		ReleaseEnumerators();
	}

	private void Dispose(bool disposing)
	{
		if (disposing)
		{
			ReleaseEnumerators();
			_storage = null;
		}
	}

	private void ReleaseEnumerators()
	{
		if (_enumerators != null)
		{
			while (_enumerators.Count > 0)
			{
				_enumerators.Pop().Dispose();
			}
			_enumerators = null;
		}
	}

	private IEnumerable<MetadataItem> GetMetadata(MessageInfo info)
	{
		List<MetadataItem> list = new List<MetadataItem>();
		MapiProperty mapiProperty = info.Properties[MapiPropertyTag.PR_LAST_MODIFICATION_TIME];
		if (mapiProperty != null)
		{
			// The modification time is converted to UTC and formatted with the current culture, so
			// its text depends on the machine's culture settings.
			list.Add(new MetadataItem("date", mapiProperty.GetDateTime().ToUniversalTime().ToString(CultureInfo.CurrentCulture)));
		}
		list.Add(new MetadataItem("email-sender", info.SenderRepresentativeName));
		list.Add(new MetadataItem("email-to", info.DisplayTo));
		list.Add(new MetadataItem("subject", info.Subject));
		return list;
	}

	private long GetMessageSize(MessageInfo info)
	{
		MapiProperty mapiProperty = info.Properties[MapiPropertyTag.PR_MESSAGE_SIZE];
		if (mapiProperty == null)
		{
			// A message without a size property is reported as size zero.
			return 0L;
		}
		return mapiProperty.GetLong();
	}

	private string GetCurrentPath()
	{
		if (_enumerators != null && _enumerators.Count > 0)
		{
			return _enumerators.Peek().GetFolderInfo().RetrieveFullPath();
		}
		return string.Empty;
	}

	private sealed partial class FolderCursor : IDisposable
	{
		private IEnumerator<MessageInfo> _messagesEnumerator;
		private IEnumerator<FolderInfo> _foldersEnumerator;
		private FolderInfo _folderInfo;

		public FolderCursor(FolderInfo info)
		{
			if (info == null)
			{
				throw new ArgumentNullException("folderInfo");
			}
			SetFolderInfo(info);
			_messagesEnumerator = info.EnumerateMessages().GetEnumerator();
			_foldersEnumerator = info.EnumerateFolders().GetEnumerator();
		}

		public void Dispose()
		{
			GC.SuppressFinalize(this);
			Dispose(true);
		}
	}
}
