/// <summary>
/// Node that loads streams, with a reader, a writer, named long reads by index, and seeking.
/// </summary>
internal interface IStreamLoader : INode
{
	IStyleInfo GetReader();

	IDataSeries GetWriter();

	long ReadLong(string name, int index);

	void Seek(int position);
}
