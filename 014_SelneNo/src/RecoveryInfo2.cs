/*
 * Value type recording a read status, file name, offset and recovery mode, and copied on
 * assignment.
 */
using SelneNo;

internal struct RecoveryInfo2
{
	public ReadStatus Source;

	public string FileName;

	public int Offset;

	public DataRecoveryMode Mode;
}
