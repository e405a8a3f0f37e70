/// <summary>
/// Wide contract of int-driven positioning calls. SetPosition, Advance, GetLine, GetColumn, Move,
/// Select and IsAt come in overloads taking one to three ints, sometimes with a bool. GetRange,
/// SetRange and one Advance overload return IBounds. Insert and Remove each take two ints, and one
/// SetPosition accepts an IAttributeTable. The overloads differ only by argument count and types,
/// so each call resolves purely by signature.
/// </summary>
internal interface ICursorControl
{
    int GetPosition();

    int SetPosition(int iEnd);

    int Advance(int iEnd);

    int SetPosition(int begin, int end);

    int SetPosition(int begin, int end, int step);

    bool IsAt(int iRow);

    int Advance(int ws, int end);

    int GetLine(int wsFlags);

    int GetColumn(int iCol);

    int SetPosition(int iCol, bool fRow);

    IBounds GetRange();

    IBounds SetRange(int begin, int end, bool fRow);

    IBounds Advance(int begin, int end, bool fRow);

    void Move(int wsFlags, int iEnd);

    int GetLine(int wsFlags, int end);

    int GetColumn(int begin, int wsFlags);

    int IsAt(int i, int iWs);

    int Select(int ws, int iCol);

    void Insert(int wsFlags, int iCol);

    void Remove(int ws, int iCol);

    void Select(int eDir);

    int Advance();

    void Move(int eDir);

    bool Contains(int ws, int eDir);

    void SetPosition(IAttributeTable acl);
}
