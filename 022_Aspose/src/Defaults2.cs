/*
 * Holds fixed text values read from StringTable and two version numbers; the private constructor
 * stops instances from being made.
 */
using System.Drawing.Drawing2D;

[LabelAttribute3]
sealed class Defaults2
{
	private Defaults2()
	{
	}

	#region Constants

	public static readonly string PrimaryText = StringTable.DecodeString(2109498718);

	public static readonly string FallbackText = StringTable.DecodeString(2109498707);

	/// <summary>
	/// Uses the same table entry as FallbackText, so the two fields hold equal strings.
	/// </summary>
	public static readonly string SecondaryFallbackText = StringTable.DecodeString(2109498707);

	public static readonly int MajorVersion = 26;

	public static readonly int MinorVersion = 9;
	#endregion Constants		
}
