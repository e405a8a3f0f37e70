/*
 * Text writer with Begin and End calls. It writes, appends, prepends and inserts lines, writes
 * name-value pairs and property bags, and answers empty and pending checks.
 */
#nullable disable
internal interface ILineWriter
{
  void Write(string text);

  void Begin();

  void WriteLine(string text);

  void End();

  void Append(string text);

  void AppendLine(string text);

  void Prepend(string text);

  void Insert(string text);

  void Write(string name, string value);

  void Write(PropertyBag5 properties);

  bool IsEmpty();

  bool IsPending();
}
