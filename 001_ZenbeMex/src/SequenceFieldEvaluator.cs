/// <summary>
/// Resolves sequence fields for a document through one SequenceState. That state is created from
/// the document and bookmark index on the first sequence field and reused after that, while other
/// fields and the axmx lookup give null.
/// </summary>
internal sealed class SequenceFieldEvaluator : IFieldResolver
{
	internal SequenceFieldEvaluator(FieldBuilder2 layoutCollector)
	{
		bookmarks = layoutCollector.cjmp();
		document = layoutCollector.cjmq();
	}
	internal SequenceFieldEvaluator(ZenbeMex.Document doc)
	{
		bookmarks = new BookmarkIndex(doc);
		document = doc;
	}
	object IFieldResolver.axmx(ZenbeMex.Fields.Field field)
	{
		return null;
	}
	FieldResult IFieldResolver.axmw(ZenbeMex.Fields.Field field)
	{
		if (field.Type == ZenbeMex.Fields.FieldType.FieldSequence)
		{
			EnsureSequenceState();
			return sequenceState.drwi((ZenbeMex.Fields.FieldSeq)field);
		}
		else
		{
			return null;
		}
	}
	internal void AddToSequence(string name)
	{
		// Names are passed on only once a state exists; any name added before the first sequence
		// field is dropped.
		if (sequenceState != null)
		{
			sequenceState.drwi(name);
		}
	}
	internal void ClearSequence()
	{
		sequenceState = null;
	}
	private void EnsureSequenceState()
	{
		if (sequenceState != null)
		{
			return;
		}
		sequenceState = new SequenceState(document, bookmarks);
	}
	[ZenbeMex.XAttr.LinkAttribute]
	private readonly BookmarkIndex bookmarks;
	private readonly ZenbeMex.Document document;
	private SequenceState sequenceState;
}
