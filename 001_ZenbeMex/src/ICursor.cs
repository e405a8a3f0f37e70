/*
 * Cursor moved by position, optional offset and length, reporting its length and position.
 */
#nullable disable
internal interface ICursor
{
  void MoveTo(CursorPosition2 position);

  void MoveTo(CursorPosition2 position, int offset);

  void MoveTo(CursorPosition2 position, int offset, int length);

  int GetLength();

  int Position();
}
