/*
 * Reads a line-type record and fills the text of its IsText elements from one Unicode block,
 * adding non-empty strings to TextStrings.
 */
using System.Text;
using ZenviNor.FileFormats.Cad.CadConsts;
using ZenviNor.FileFormats.Cad.CadTables;

internal class LineTypeTextLoader : LineTypeRecord {
	public override void ReadBody() {
		ClearBuffer();
		base.ReadBody();
	}

	internal override string ReadText() {
		return ReadString();
	}

	protected override short ReadAlignmentCode() {
		return 0;
	}

	protected override void ReadTail() {
		SeekToOwnerHandle();
		base.ReadTail();
	}

	protected override void ReadTextElements() {
		string textArea = null;
		byte[] textBytes = null;
		foreach (CadLineTypeTableElement lineTypeElement in GetLineType().LineTypeElements)
		{
			if ((lineTypeElement.ShapeFlag & CadLineTypeShapeFlag.IsText) != CadLineTypeShapeFlag.IsText)
			{
				continue;
			}
			// The block is read once, on the first text element: 512 bytes, after which the
			// position advances by 4096.
			if (textBytes == null)
			{
				textBytes = ByteConverter.ReadBytesFromBits(GetStream(), GetPosition(), 512);
				SetPosition(GetPosition() + 4096);
				textArea = Encoding.Unicode.GetString(textBytes);
			}
			short shapeNumber = lineTypeElement.ShapeNumber;
			// Example: block "AB\0CDE\0" with ShapeNumber 3 yields "CDE"; with no later null the
			// rest of the block is taken.
			int end = textArea.IndexOf('\0', shapeNumber);
			lineTypeElement.Text = ((end >= 0) ? textArea.Substring(shapeNumber, end - shapeNumber) : textArea.Substring(shapeNumber));
			if (!string.IsNullOrEmpty(lineTypeElement.Text))
			{
				GetLineType().TextStrings.Add(lineTypeElement.Text);
			}
		}
	}
}
