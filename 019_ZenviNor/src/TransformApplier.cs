/// <summary>
/// Sets per-run values in a GlyphRun through a shared DocumentSession. ApplyTransforms sets each
/// run's alpha to the session bounds' measurement for its key, truncated to int, or to 0 when the
/// run is locked and that key's layer state is 3. AccumulateTransforms adds zeta to alpha and delta
/// to beta, and subtracts epsilon from gamma, for every run.
/// </summary>
internal sealed class TransformApplier
{
	private DocumentSession _session;

	internal TransformApplier(DocumentSession session)
	{
		_session = session;
	}

	public void ApplyTransforms(GlyphRun run, TransformSettings settings)
	{
		foreach (SequencedEntry entry in run.GetRuns())
		{
			if (run.IsLocked() && _session.Core().GetDocument().GetLayerStates().GetState(entry.GetKey()) == 3)
			{
				entry.GetItems().SetAlpha(0);
			}
			else
			{
				entry.GetItems().SetAlpha((int)_session.GetBounds().Measure(entry.GetKey(), settings));
			}
		}
	}

	public void AccumulateTransforms(GlyphRun run)
	{
		for (int i = 0; i < run.GetRunCount(); i++)
		{
			SequencedEntry entry = run.GetRun(i);
			IntSeptet first = entry.GetItems();
			first.SetAlpha(first.GetAlpha() + entry.GetItems().GetZeta());
			IntSeptet second = run.GetRun(i).GetItems();
			second.SetBeta(second.GetBeta() + entry.GetItems().GetDelta());
			IntSeptet third = run.GetRun(i).GetItems();
			third.SetGamma(third.GetGamma() - entry.GetItems().GetEpsilon());
		}
	}
}
