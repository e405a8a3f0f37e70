/// <summary>
/// Resettable counter with position, length, limit, offset, index and label accessors.
/// </summary>
internal interface ICounterState
{
	void Reset();
	int Advance(int index);
	int GetPosition();
	int GetLength();
	void SetPosition(int index);
	void SetPosition();
	void SetLimit(int Default);
	void SetOffset(int handle);
	int GetIndex();
	string GetLabel();
}
