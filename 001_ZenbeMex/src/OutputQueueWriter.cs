/*
 * Holds a channel, text and a queue of pending segments, each pairing a channel with a string.
 * Boolean and null results come from shared static value nodes.
 */
using System.Collections.Generic;
using System.Text;

internal sealed partial class OutputQueueWriter : ExpressionParserBase
{
    private OutputQueueWriter.Channel m_Channel;

    private string m_Text;

    private Queue<OutputQueueWriter.PendingSegment> m_Pending;

    /// <summary>
    /// Leaves every field at its default, so m_Pending stays null until it is assigned.
    /// </summary>
    public OutputQueueWriter()
    {
    }

    /// <summary>
    /// A single shared instance each for true, false and null, created once per type.
    /// </summary>
    private static readonly IDataNode s_TrueValue = ObjectValue.FromObject(true);

    private static readonly IDataNode s_FalseValue = ObjectValue.FromObject(false);

    private static readonly IDataNode s_NullValue = ObjectValue.NullValue;

    private sealed class PendingSegment
    {
        private readonly OutputQueueWriter.Channel m_Channel;

        private readonly string m_Text;

        /// <summary>
        /// ToString takes a snapshot, so later changes to the builder do not alter the stored
        /// segment.
        /// </summary>
        internal PendingSegment(OutputQueueWriter.Channel channel, StringBuilder text)
            : this(channel, text.ToString())
        {
        }

        internal PendingSegment(OutputQueueWriter.Channel channel, string text)
        {
            m_Channel = channel;
            m_Text = text;
        }
    }
}
