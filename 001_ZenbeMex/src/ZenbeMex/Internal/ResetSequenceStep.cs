/*
 * Build step whose zrd hands a fresh EntryTableRecord to cnhy.
 */
namespace ZenbeMex.Internal
{
	internal sealed class ResetSequenceStep : BuildStepBase
	{
		public ResetSequenceStep()
		{
		}

		protected override void zrd()
		{
			base.cnhy((IIndexedEntry)new EntryTableRecord());
		}
	}
}
