/*
 * Wraps a document model to answer questions about its entry collection and its current sheet, and
 * to check an unlock attempt. The entry collection is read once in the constructor, and FindEntry,
 * HasEntry and CreateValue search it by identifier. GetCurrentSheetKind, IsSimpleAccess and Unlock
 * dereference the current sheet without a null check, so HasCurrentSheet must be true before
 * calling them. Unlock accepts only direct mode, after which Verify resolves the expression body,
 * writes bytes into the resolved transport's stream and returns the result of ljw on its content.
 */
using System;
using Aspose.Cells;

internal sealed class SecureDocument
{
	private readonly DocumentModel3 document;

	private readonly ElementCollection2 entries;

	/// <summary>
	/// The entry collection may be null; HasEntries, HasEntry, FindEntry and CreateValue all treat
	/// that as having no entries.
	/// </summary>
	public SecureDocument(DocumentModel3 wb)
	{
		this.document = wb;
		this.entries = wb.qgg().behi();
	}

	/// <summary>
	/// ModeNone has no initializer, so it holds the default value 0.
	/// </summary>
	public static readonly int ModeNone;

	public static readonly int ModeDirect = 1;

	public static readonly int ModeIndirect = 2;

	public static readonly int ModeExtended = 3;

	public DocumentModel3 GetDocument()
	{
		return this.document;
	}

	public MatrixNode GetStyles()
	{
		return this.document.qgg().behh();
	}

	public bool HasEntries()
	{
		return this.entries != null;
	}

	public bool HasEntry(ObjectIdentifier id)
	{
		return this.FindEntry(id) != null;
	}

	/// <summary>
	/// The returned type depends on the matched entry's identifier: each of three well-known ids
	/// maps to its own wrapper around the entry's ylu() value; any other id, or no entry, gives
	/// null.
	/// </summary>
	public EntryValue CreateValue(ObjectIdentifier id)
	{
		DataEntry entry = this.FindEntry(id);
		if (entry != null)
		{
			if (entry.ylt().Equals(WellKnownIds.Extended))
			{
				return new ValueMapper(ValueHolder.Wrap(entry.ylu()));
			}
			if (entry.ylt().Equals(WellKnownIds.boan))
			{
				return new NumberValue2(DerUtf8String.GetInstance(entry.ylu()));
			}
			if (entry.ylt().Equals(WellKnownIds.Secondary))
			{
				return new ErrorValue3(DerUtf8String.GetInstance(entry.ylu()));
			}
		}
		return null;
	}

	/// <summary>
	/// Linear scan that returns the first entry whose identifier equals id, so later duplicates are
	/// ignored.
	/// </summary>
	public DataEntry FindEntry(ObjectIdentifier id)
	{
		if (this.entries == null)
		{
			return null;
		}
		DataEntry[] array = this.entries.GetElements();
		DataEntry result = null;
		for (int i = 0; i < array.Length; i++)
		{
			if (array[i].ylt().Equals(id))
			{
				result = array[i];
				break;
			}
		}
		return result;
	}

	public bool HasCurrentSheet()
	{
		return this.document.qgh() != null;
	}

	public int GetCurrentSheetKind()
	{
		return this.document.qgh().amkn();
	}

	public bool IsSimpleAccess()
	{
		SheetInfo sheetInfo = this.document.qgh();
		// A direct-mode sheet whose expression has no prefix is not simple access.
		if (sheetInfo.amkn() != SecureDocument.ModeDirect)
		{
			return false;
		}
		IndexExpression expression = IndexExpression.FromObject(sheetInfo.amko());
		return expression.GetPrefix() != null && expression.GetPrefix().bfbm() != null;
	}

	/// <summary>
	/// Any mode other than direct throws, and so does a direct sheet whose prefix has a non-null
	/// bfbm(), which is exactly the case IsSimpleAccess reports as true.
	/// </summary>
	public bool Unlock(IValueResolver resolver)
	{
		SheetInfo sheetInfo = this.document.qgh();
		if (sheetInfo.amkn() == SecureDocument.ModeDirect)
		{
			IndexExpression expression = IndexExpression.FromObject(sheetInfo.amko());
			if (expression.GetPrefix() != null)
			{
				if (expression.GetPrefix().bfbm() != null)
				{
					throw new InvalidOperationException(StringPool.Lookup(-188295043));
				}
			}
			return this.Verify(resolver, expression);
		}
		throw new InvalidOperationException(StringPool.Lookup(-188295130));
	}

	/// <summary>
	/// Any failure while resolving the body is rethrown as DecryptionException, with the original
	/// message appended and the original kept as the inner exception. The bytes written are the
	/// expression's own serialization when it has a prefix, and otherwise the serialized part from
	/// qgg().
	/// </summary>
	private bool Verify(IValueResolver resolver, IndexExpression expression)
	{
		Transport transport;
		try
		{
			transport = resolver.Resolve(expression.GetBody()).bedw();
		}
		catch (Exception ex)
		{
			throw new DecryptionException(StringPool.Lookup(-188295152) + ex.Message, ex);
		}
		if (expression.GetPrefix() != null)
		{
			byte[] array = expression.TrySerialize();
			transport.Stream().Write(array, 0, array.Length);
		}
		else
		{
			byte[] array2 = this.document.qgg().TrySerialize();
			transport.Stream().Write(array2, 0, array2.Length);
		}
		return ((CryptoTransform)transport.CreateContent()).ljw(expression.GetSuffix().zxb());
	}

	public byte[] GetRawBytes()
	{
		return this.document.Serialize();
	}
}
