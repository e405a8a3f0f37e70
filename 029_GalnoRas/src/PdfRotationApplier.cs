using System.Collections.Generic;

using DraneZo;

using Rotation = GalnoRas.Viewer.Options.Rotation;

/// <summary>
/// Applies requested rotations to PDF pages.
/// </summary>
internal sealed class PdfRotationApplier : IPdfPageProcessor
{
	/// <summary>
	/// Keyed by page number. The caller's dictionary is held by reference, so later changes to it
	/// are seen here.
	/// </summary>
	private readonly Dictionary<int, Rotation> angles;

	/// <summary>
	/// Instantiates new instance of <see cref="PdfRotationApplier"/> class.
	/// </summary>
	/// <param name="angles">Rotation angles by page number.</param>
	public PdfRotationApplier(Dictionary<int, Rotation> angles)
	{
		this.angles = angles;
	}

	/// <summary>
	/// Rotates PDF pages.
	/// </summary>
	/// <param name="pageNumbers">Page numbers.</param>
	/// <param name="result">Result.</param>
	public void ApplyPages(int[] pageNumbers, Document result)
	{
		// result.Pages is addressed through this map rather than by the page number itself.
		Dictionary<int, int> dictionary = ArrayUtilities.BuildIndexMap(pageNumbers);

		foreach (int pageNumber in pageNumbers)
		{
			// Pages with no entry in angles keep their current rotation.
			if (angles.ContainsKey(pageNumber))
			{
				Rotation rotation = angles[pageNumber];
				int pageIndex = dictionary[pageNumber];
				result.Pages[pageIndex].Rotate = GetRotation(rotation);
			}
		}
	}

	private DraneZo.Rotation GetRotation(Rotation rotation)
	{
		switch (rotation)
		{
			case Rotation.On90Degree:
				return DraneZo.Rotation.on90;
			case Rotation.On180Degree:
				return DraneZo.Rotation.on180;
			case Rotation.On270Degree:
				return DraneZo.Rotation.on270;
			// Any other value, including undefined enum values, clears the rotation.
			default:
				return DraneZo.Rotation.None;
		}
	}
}
