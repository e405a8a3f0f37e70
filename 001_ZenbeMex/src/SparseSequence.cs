/// <summary>
/// Stores elements at chosen indices and writes them from index 0 up to the last stored entry. A
/// missing index is filled by aygb, ayfz goes between items, and the whole list is enclosed by ayfu
/// and ayfv after the dgpb value.
/// </summary>
internal sealed class SparseSequence : TaggedSequence
{
	private readonly IndexedList<OptionalElement> elements = new IndexedList<OptionalElement>();

	public SparseSequence(int tag)
		: base(tag)
	{
	}

	public void SetElement(int index, OptionalElement element)
	{
		elements[index] = element;
	}

	public override void WriteContents(ElementWriter2 writer)
	{
		writer.ayga(dgpb());
		writer.ayfu();
		// With no elements, only the opening and closing calls are written.
		if (elements.afbu() > 0)
		{
			int last = elements.afbn(elements.afbu() - 1);
			for (int i = 0; i <= last; i++)
			{
				if (elements.afbj(i))
				{
					writer.ayfz(elements[i]);
				}
				else
				{
					writer.aygb();
				}
				if (i != last)
				{
					writer.ayfz();
				}
			}
		}
		writer.ayfv();
	}
}
