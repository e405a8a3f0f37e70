/// <summary>
/// Document state that holds indexed graphics states, one of them current. It supports open, flush,
/// commit, rollback, close and raw character writes.
/// </summary>
internal interface IRecordBuffer : IDocumentState
{
	IGraphicsState2 GetCurrent();

	int GetSize();

	IGraphicsState2 GetAt(int p0);

	void Clear();

	void Open();

	void Flush();

	void Close();

	void SetIndent(int p0);

	void Commit2();

	void Insert(int p0, PatternType p1);

	void Rollback();

	void Write(char[] p0, int[] p1, int[] p2, bool p3);
}
