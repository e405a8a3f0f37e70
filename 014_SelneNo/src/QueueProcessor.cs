/// <summary>
/// Decodes rows while the directory's first check holds; when its second check holds, it first
/// calls its third method, then TryAdvance and ThreadHelper.bqub.
/// </summary>
internal sealed class QueueProcessor : CcittDecoderBase
{
	protected override void FinishRead()
	{
		while (GetDirectory().__ncc8b664786ad3211615126f3())
		{
			if (GetDirectory().__n02e3b1153f1a4174357f2164())
			{
				GetDirectory().__n141773f8945d0d358216f0a9();
				TryAdvance();
				ThreadHelper.bqub();
			}
			DecodeRow();
		}
	}
}
