namespace Aspose.OMR.Generation;

/// <summary>
/// Базовый класс отступов.
/// </summary>
public abstract class BaseOffset
{
	/// <summary>
	/// The four margins are stored as given; this class applies no range check, so negative values
	/// are kept.
	/// </summary>
	private float _top;
	private float _bottom;
	private float _left;
	private float _right;

	/// <summary>
	/// Компенсирует размер для элемента.
	/// </summary>
	/// <param name="x">x.</param>
	/// <param name="y">y.</param>
	/// <param name="maxX">Максимум по X.</param>
	/// <returns>Размер.</returns>
	internal abstract int ComputeCellOffset(int x, int y, int maxX);

	/// <summary>
	/// Компенсирует размер для элемента.
	/// </summary>
	/// <param name="x">x.</param>
	/// <param name="y">y.</param>
	/// <param name="maxX">Максимум по X.</param>
	/// <returns>Размер.</returns>
	internal abstract int ComputeRowOffset(int x, int y, int maxX);

	/// <summary>
	/// Компенсирует размер для элемента.
	/// </summary>
	/// <param name="x">x.</param>
	/// <param name="y">y.</param>
	/// <param name="maxY">Максимум по y.</param>
	/// <returns>Размер.</returns>
	internal abstract int ComputeColumnOffset(int x, int y, int maxY);

	/// <summary>
	/// Компенсирует размер для элемента.
	/// </summary>
	/// <param name="x">x.</param>
	/// <param name="y">y.</param>
	/// <param name="maxY">Максимум по y.</param>
	/// <returns>Размер.</returns>
	internal abstract int ComputeGapOffset(int x, int y, int maxY);

	/// <summary>
	/// Верхний отступ.
	/// </summary>
	public float Top { get => _top; set => _top = value; }

	/// <summary>
	/// Нижний отступ.
	/// </summary>
	public float Bottom { get => _bottom; set => _bottom = value; }

	/// <summary>
	/// Левый отступ.
	/// </summary>
	public float Left { get => _left; set => _left = value; }

	/// <summary>
	/// Правый отступ.
	/// </summary>
	public float Right { get => _right; set => _right = value; }
}
