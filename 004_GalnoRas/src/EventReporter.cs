using System;
using System.Text;
#nullable disable

internal sealed class EventReporter : TypeCache<EventReporter>, IValueSetter
{
  [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
  private static readonly byte[] defaultMethodBytes;
  [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
  private static readonly object sink;
  [global::System.Diagnostics.DebuggerBrowsable(global::System.Diagnostics.DebuggerBrowsableState.Never)]
  private static readonly byte[] payload;

  internal static void Dispatch(object error, bool cancelled, float percent, int flags, int userState, string methodId, int requestUid, int sender)
  {
    byte[] bytes;
    // A null methodId reuses the shared defaultMethodBytes. Any other id is UTF-8 encoded into a
    // new array.
    if (methodId == null)
      bytes = defaultMethodBytes;
    else
    {
      bytes = Encoding.UTF8.GetBytes(methodId);
      // The byte cast keeps the low 8 bits of 417, so each byte is XORed with 0xA1.
      for (int i = 0; i < bytes.Length; ++i)
        bytes[i] = (byte) ((int) bytes[i] ^ 417);
    }
    // Entries follow the parameter order, except that payload sits third.
    object[] data = new object[9]
    {
      error,
      cancelled,
      payload,
      percent,
      flags,
      userState,
      bytes,
      requestUid,
      sender
    };
    sink.Equals(data);
  }

  public void SetValue(object error, bool cancelled)
  {
    Dispatch(error, cancelled, 9f, 241, 46, (string) null, 1, 1);
  }

  /// <summary>
  /// Cancelled is true whenever ProbeConfig.IsProbeEnabled is false.
  /// </summary>
  public void Run(object error) => SetValue(error, !ProbeConfig.IsProbeEnabled);
}
