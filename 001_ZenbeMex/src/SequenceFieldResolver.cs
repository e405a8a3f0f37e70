/*
 * Evaluates only sequence fields, delegating them to a SequenceFieldUpdater that is created on
 * first use from the document and its bookmark index; other fields and GetValue give null.
 * AddSequenceValue feeds the current updater only if one exists. ResetSequence discards it, so the
 * next evaluation starts a new one.
 */
using ZenbeMex;
using ZenbeMex.Fields;
using ZenbeMex.XAttr;

internal sealed class SequenceFieldResolver : IFieldValueSource
{
	[xzi]
	private readonly BookmarkIndex bookmarks;

	private readonly Document document;

	private SequenceFieldUpdater updater;

	internal SequenceFieldResolver(FieldUpdater4 fieldUpdater)
	{
		bookmarks = fieldUpdater.GetBookmarks();
		document = fieldUpdater.GetDocument();
	}

	internal SequenceFieldResolver(Document document)
	{
		bookmarks = new BookmarkIndex(document);
		this.document = document;
	}

	object IFieldValueSource.GetValue(Field field)
	{
		return null;
	}

	FieldValueBase IFieldValueSource.Evaluate(Field field)
	{
		if (field.Type == FieldType.FieldSequence)
		{
			EnsureUpdater();
			return updater.drvv((FieldSeq)field);
		}
		return null;
	}

	internal void AddSequenceValue(string value)
	{
		if (updater != null)
		{
			updater.drvv(value);
		}
	}

	internal void ResetSequence()
	{
		updater = null;
	}

	private void EnsureUpdater()
	{
		if (updater == null)
		{
			updater = new SequenceFieldUpdater(document, bookmarks);
		}
	}
}
