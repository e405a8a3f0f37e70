/*
 * Base for statistics providers: GetStatistics just runs the subclass's ComputeStatistics, and
 * CountWords is a shared helper subclasses can use while computing it.
 */
using System.Text;
using GalnoRas.Metadata.Formats.Document;

internal abstract class DocumentStatisticsProvider2
{
	protected abstract DocumentStatistics ComputeStatistics();

	public DocumentStatistics GetStatistics()
	{
		return this.ComputeStatistics();
	}

	protected int CountWords(StringBuilder text)
	{
		if (text == null)
		{
			return 0;
		}
		int result = 0;
		// A word is each maximal run of letters or digits, so "ab, 3c" counts 2.
		bool flag = true;
		for (int i = 0; i < text.Length; i++)
		{
			if (!char.IsDigit(text[i]) && !char.IsLetter(text[i]))
			{
				flag = true;
			}
			else if (flag)
			{
				flag = false;
				result++;
			}
		}
		return result;
	}
}
