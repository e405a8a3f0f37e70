/*
 * Walks a list of text runs by index and returns each run's text. On the first read of a current
 * item, a jcq pass fills the detector. If the detector reports anything, processors chosen by its
 * flags rewrite the runs before the text is returned.
 */
using System.Collections.Generic;

internal sealed class TextRunEnumerator
{
	private bool analyzed;
	private readonly dng runs;
	private readonly Font2 font;
	private int index = -1;
	private readonly kjz detector = new kjz();

	internal TextRunEnumerator(string[] texts)
	{
		runs = new dng(texts);
	}

	internal TextRunEnumerator(dng source)
	{
		runs = source;
	}

	internal TextRunEnumerator(string[] texts, Font2 runFont) : this(texts)
	{
		font = runFont;
	}

	internal TextRunEnumerator(ZenbeMex.RunCollection collection, dku options) : this(RunGrouper.GroupRuns(collection, options))
	{
	}

	internal TextRunEnumerator(BarcodeResult result, dku options) : this(RunGrouper.GroupRuns(result, options))
	{
	}

	/// <summary>
	/// Only increments the index; running past the end is handled by GetCurrentText.
	/// </summary>
	internal bool MoveNext()
	{
		this.index++;
		return this.index < runs.atkv();
	}

	internal string GetCurrentText()
	{
		// Reading before MoveNext acts as if positioned on the first run; past the end, the index
		// is pinned to the count and null is returned.
		if (IsBeforeStart())
		{
			MoveToFirst();
		}

		if (IsPastEnd())
		{
			index = runs.atkv();
			return null;
		}

		if (!analyzed)
		{
			Analyze();
		}

		return runs.atky(index);
	}

	internal static void NormalizeRunField(qeo field)
	{
		// Converts the text with nxg.dajh when domu is set. Then, if its first character passes
		// CharClassifier.apeg and gzc.bpdo accepts the field's settings, the text is replaced and
		// the flag is set to true.
		if (field.domu())
		{
			field.domr(nxg.dajh(field.domr()));
		}

		if (CharClassifier.apeg(field.domr()[0]) && gzc.bpdo(field.domv(), field.doms(), field.domt()))
		{
			field.domr(gzc.bpdo(field.domr(), field.domv(), field.doms(), field.domt()));
			field.domr(true);
		}
	}

	private bool IsBeforeStart()
	{
		return index == -1;
	}

	private bool IsPastEnd()
	{
		return index >= runs.atkv();
	}

	private void MoveToFirst()
	{
		index = 0;
	}

	private void Analyze()
	{
		new jcq(runs, detector).aanc();
		if (detector.civf())
		{
			ApplyProcessors();
		}
		analyzed = true;
	}

	// Execute processing based on what was detected in the text being read
	private void ApplyProcessors()
	{
		kjz result = detector;
		List<tbi> processors = new List<tbi>();
		// wor, given the font, runs before zs when both apply.
		if (result.civd())
		{
			processors.Add(new wor(runs, font));
		}
		if (result.cive())
		{
			processors.Add(new zs(runs));
		}

		foreach (tbi processor in processors)
		{
			processor.aanc();
		}
	}
}
