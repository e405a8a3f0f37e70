/*
 * Reports loading progress to a callback. RaiseProgress either advances a counter by one or jumps
 * straight to the maximum, then builds arguments from bndh. Notify skips null arguments and wraps
 * any callback exception in fcj.
 */
using System;
using ZenbeMex.Loading;
using ZenbeMex;

internal class DocumentLoadingNotifier : ProgressCallbackBase<IDocumentLoadingCallback, DocumentLoadingArgs>
{
	internal DocumentLoadingNotifier(DocumentBase document, IDocumentLoadingCallback callback, LoadingStageType stageType, int maxValue)
		: base(document, callback, (int)stageType)
	{
		this.maxValue = maxValue;
	}

	internal void RaiseProgress(bool isFirstCall)
	{
		// Both CanNotify and bndq must allow it; otherwise the counter is left unchanged.
		if (!CanNotify() || !bndq())
			return;
		ProgressWeights progressWeights = new ProgressWeights();
		int progressValue;
		DocumentLoadingArgs data;
		// With isFirstCall true the value becomes maxValue. Otherwise it steps by one: 3 becomes
		// 4.
		if (!isFirstCall)
			progressValue = ++currentValue;
		else
			progressValue = maxValue;
		currentValue = progressValue;
		ColumnSpec2 content = bndh(currentValue, maxValue, progressWeights);
		// A null result from bndh yields null arguments, which Notify ignores.
		data = content != null ? new DocumentLoadingArgs(content, progressWeights) : null;
		this.Notify(data);
	}

	protected override void Notify(DocumentLoadingArgs args)
	{
		if (args == null) return;

		try
		{
			bnde.Notify(args);
		}
		catch (Exception ex)
		{
			throw new fcj(ex);
		}
	}

	protected override bool CanNotify()
	{
		// Also requires tie.eeot to accept the document's original load format.
		return base.CanNotify() && tie.eeot(bndd.OriginalLoadFormat);
	}

	int currentValue = 0;
	protected int maxValue;
}
