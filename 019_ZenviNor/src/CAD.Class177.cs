/// <summary>
/// Reads one whitespace-delimited token from a header line, then picks the next reader state for
/// the stream and passes it to SetOutput. Serialize collects the token alone into one builder. It
/// collects every byte read, prefixed by the stored content, into a second builder, so the text
/// grows across successive readers. A newline ends the line: the handler named by name receives the
/// gathered text and the stream, and the next byte seeds a CharacterCommand. Otherwise a
/// CadHeaderLineReader continues with the text and with the signature list extended by the type and
/// token. An empty type, or a carriage return not followed by a line feed, yields a
/// FailureResponse.
/// </summary>
internal sealed class LineParameterLoader : CodecBase3 {
    private string name;
    private string type;
    private string content;
    private string[] signatures;

    internal LineParameterLoader(RenderJob result, string signatureName, string signatureType, string contentText, string[] signatureList) : base(result) {
        name = signatureName;
        type = signatureType;
        content = contentText;
        signatures = signatureList;
    }

    [System.Runtime.CompilerServices.SpecialName]
    internal override bool TryRead() {
        return false;
    }

    public override void Serialize(System.IO.BufferedStream stream) {
        System.Text.StringBuilder sb = new System.Text.StringBuilder();
        System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder(content);

        int b = stream.ReadByte();

        // Indicates whether a new line token was found
        bool newLineFound = false;

        while (b != -1) {
            stringBuilder.Append((char)b);

            // Leading spaces and tabs are skipped, and one that follows the token ends it, but it
            // is still kept in the full text.
            if (b == ' ' || b == '\t') {
                // Stop reading if some data has already been read
                if (sb.Length > 0) {
                    break;
                }
                else {
                    b = stream.ReadByte();
                }
            } else if (b == '\r') {
                b = stream.ReadByte();
                if (b == '\n')
                {
                    newLineFound = true;
                }
                else {
                    GetHandle().SetOutput(new FailureResponse(GetHandle(), true));
                    return;
                }

                break;
            } else if (b == '\n') {
                newLineFound = true;
                break;
            } else {
                sb.Append((char)b);

                // Reading the next character
                b = stream.ReadByte();
            }
        }

        if (type.Length > 0) {
            System.Collections.Generic.List<string> sigList = new System.Collections.Generic.List<string>(signatures);

            if (type.Length > 0) {
                sigList.Add($"{type} {sb}");
            }

            if (newLineFound) {
                if (type.Length > 0) {
                    IBinaryRecord textBlock = GetHandle().textWriter.CreateHandler(name);
                    if (textBlock != null) {
                        GetHandle().textWriter.Execute(textBlock, stringBuilder.ToString(), stream);
                    }
                }

                b = stream.ReadByte();
                GetHandle().SetOutput(new CharacterCommand(GetHandle(), b));
            } else {
                // Reached at a space after the token or at end of stream, where ReadByte returned
                // -1, so an unterminated last line is continued rather than failed.
                GetHandle().SetOutput(new CadHeaderLineReader(GetHandle(), name, stringBuilder.ToString(), sigList.ToArray()));
            }
        } else {
            GetHandle().SetOutput(new FailureResponse(GetHandle(), true));
        }
    }
}
