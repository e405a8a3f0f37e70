/*
 * Holds one integer setting that is parsed from text, written back through a resource template,
 * and applied as a document state's dashed flag, which is set only for zero.
 */
using System.Text;

internal sealed class ChannelSetting : NumericFormatBase
{
	private int channel = -1;

	public override string GetName()
	{
		return ResourceStrings2.GetString(-922796907);
	}

	public int ReadValue()
	{
		return channel;
	}

	public void WriteValue(int value)
	{
		channel = value;
	}

	public override int IndexOf(string text)
	{
		// Drops the first two characters and the last one, so "xx12y" yields 12.
		channel = int.Parse(text.Substring(2, text.Length - 1 - 2));
		return 0;
	}

	public override void Accept(IDocumentState state)
	{
		if (channel == 0)
		{
			state.SetDashed(true);
		}
		else
		{
			state.SetDashed(false);
		}
	}

	public override string ToString()
	{
		return NumericFormatBase.TextSeparator + ResourceStrings2.GetString(-922796901).Replace(ResourceStrings2.GetString(-923331296), channel.ToString());
	}
}
