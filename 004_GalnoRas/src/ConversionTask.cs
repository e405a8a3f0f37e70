/*
 * Writes records as PEM-style text blocks: a BEGIN line carrying the record's file name, optional
 * "name: value" header lines closed by a blank line, the payload as Base64 in lines of at most 64
 * characters, then a matching END line. GetEncodedSize works out the character count of that same
 * layout without writing anything.
 */
using System;
using TW = System.IO.TextWriter;

/// <remarks>A generic PEM writer, based on RFC 1421</remarks>
internal class ConversionTask
{
    private readonly TW writer;
    private readonly int newLineLength;

    private char[] buffer = new char[64];

    /// <param name="writer">The TextWriter object to write the output to.</param>
	public ConversionTask(TW writer)
	{
        if (writer == null)
            throw new ArgumentNullException("writer");

        this.writer = writer;
        newLineLength = EnvironmentHelpers.NewLine.Length;
    }

	/// <summary>Returns the TextWriter object associated with this writer.</summary>
	public TW GetWriter()
	{
		return writer;
	}

    public int GetEncodedSize(SerializableListEntry obj)
    {
        int num = 2 * (obj.GetFileName().Length + 10 + newLineLength) + 6 + 4;
        if (obj.GetItems().Count > 0)
        {
            foreach (StringPair2 entry in obj.GetItems())
            {
                num += entry.First().Length + 2
                    + entry.Second().Length + newLineLength;
            }
            num += newLineLength;
        }
        // Base64 length rounds up to whole 4-character groups: 100 bytes give (102/3)*4 = 136
        // characters, which need 3 lines and so 3 newlines.
        int x = (obj.GetPayload().Length + 2) / 3 * 4;
        num += x + ((x + 64 - 1) / 64) * newLineLength;
        return num;
    }

    /// <summary>
	/// Write a given Pem object to the output stream.
	/// </summary>
	/// <exception cref="System.IO.IOException">If an IO Error occurs</exception>
	public void WriteObject(IRecordSource2 obj)
	{
        SerializableListEntry pemObject = obj.GetRecord();

        WritePreEncapsulationBoundary(pemObject.GetFileName());

		if (pemObject.GetItems().Count > 0)
		{
			foreach (StringPair2 header in pemObject.GetItems())
			{
				writer.Write(header.First());
				writer.Write(": ");
				writer.WriteLine(header.Second());
			}

			writer.WriteLine();
		}

		WriteEncoded(pemObject.GetPayload());
        WritePostEncapsulationBoundary(pemObject.GetFileName());
	}

	private void WriteEncoded(byte[] bytes)
	{
        bytes = Base64Codec2.EncodeToBytes(bytes); // Encode to BASE64 before

	    int num2 = 0;
        while (num2 < bytes.Length)
        {
            int num3;
            // Copies up to 64 characters per line, and the last line takes whatever remains, so
            // 136 characters are written as lines of 64, 64 and 8.
            for (num3 = 0; num3 != buffer.Length; num3++)
            {
                if (num2 + num3 >= bytes.Length)
                    break;
                buffer[num3] = (char)bytes[num2 + num3];
            }
            writer.WriteLine(buffer, 0, num3);
            num2 += buffer.Length;
        }
    }

	private void WritePreEncapsulationBoundary(string type)
	{
		writer.WriteLine("-----BEGIN " + type + "-----");
	}

	private void WritePostEncapsulationBoundary(string type)
	{
		writer.WriteLine("-----END " + type + "-----");
	}
}
