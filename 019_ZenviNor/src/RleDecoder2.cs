/*
 * Expands a run-length-encoded message payload and adds the decoded message, with the same
 * compressed flag, to the buffer.
 */
using System.Collections.Generic;

internal sealed class RleDecoder2 : TypeHandler {
    internal override int GetTypeId() {
        return 2;
    }

    internal override void Apply(ProtocolMessage message, ref SegmentBuffer buffer) {
        if (buffer == null || message == null) {
            return;
        }
        List<byte> decoded = new List<byte>();
        int index = 0;
        while (index < message.GetPayload().Length) {
            try {
                sbyte header = (sbyte)message.GetPayload()[index];
                index++;
                // A header n from 0 to 127 copies the next n + 1 bytes literally.
                if (header >= 0) {
                    for (int i = 0; i < header + 1; i++) {
                        decoded.Add(message.GetPayload()[index]);
                        index++;
                    }
                } else if (header != -128) {
                    for (int i = 0; i > header - 1; i--) {
                        decoded.Add(message.GetPayload()[index]);
                    }
                    index++;
                }
            } catch {
                return;
            }
        }
        ProtocolMessage result = new ProtocolMessage(message.IsCompressed(), decoded.ToArray());
        buffer.AddData(result);
    }
};
