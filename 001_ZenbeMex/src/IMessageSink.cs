/*
 * Accepts tagged or two-number formatted messages and can be flushed.
 */
#nullable disable
internal interface IMessageSink
{
  void WriteTagged(int tag, string message);

  void WriteFormatted(string message, int first, int second);

  void Flush();
}
