/*
 * Builds a three-element array of message, flag and, when the flag is false, UTF-8
 * evaluation-notice bytes, and passes it to sink.
 */
using System.Text;

internal static class MessageNotifier
{
    private static readonly object sink = null;

    public static void Publish(object a, bool b)
    {
        object[] c = b ? new object[] { a, true, null } : new object[] { a, false, Encoding.UTF8.GetBytes(ProductInfo4.GetInstance3().GetEvaluationNotice()) };
        sink.Equals(c);
    }
}
