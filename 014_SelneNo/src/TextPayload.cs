/// <summary>
/// Pairs a byte array with the text encoding used to read it and returns both unchanged through two
/// getters.
/// </summary>
internal class TextPayload
        {
            private byte[] data;
            private System.Text.Encoding encoding;
            
            /// <summary>
            /// Chains to the two-argument constructor, so the encoding defaults to
            /// Encoding.Default.
            /// </summary>
            public TextPayload(byte[] bytes) : this(bytes, System.Text.Encoding.Default)
            {
                data = bytes;
            }        
            
            public TextPayload(byte[] bytes, System.Text.Encoding textEncoding)
            {
                data = bytes;
                encoding = textEncoding;
            }
            
            /// <summary>
            /// Returns the stored array itself, which is shared with whoever passed it in.
            /// </summary>
            public byte[] GetBytes()
            {
                return data;
            }            
            
            public System.Text.Encoding GetEncoding()
            {
                return encoding;
            }
        }
