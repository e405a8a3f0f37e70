/*
 * A path-bracket record whose only content is the EMR_WIDENPATH type passed to its base.
 */
using SelneNo.FileFormats.Emf.Emf.Consts;

namespace SelneNo.FileFormats.Emf.Emf.Records
{
	public sealed class EmfWidenPath : EmfPathBracketRecordType
	{
		public EmfWidenPath()
			: base(EmfRecordType.EMR_WIDENPATH)
		{
		}
	}
}
