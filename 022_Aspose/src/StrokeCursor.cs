using System;
using Aspose.PSD;

/// <summary>
/// Tracks the last drawing position and emits a line to it when the current position differs.
/// </summary>
internal sealed class StrokeCursor : AiObjectBase, IAiDocumentWriter
{
	/// <summary>
	/// Value indicating whether a line to the stored position was emitted.
	/// </summary>
	private bool isPositionSet;

	/// <summary>
	/// The stored horizontal position.
	/// </summary>
	private float lastX;

	/// <summary>
	/// The stored vertical position.
	/// </summary>
	private float lastY;

	/// <summary>
	/// Initializes a new instance of the <see cref="StrokeCursor"/> class.
	/// </summary>
	public StrokeCursor()
	{
	}

	/// <summary>
	/// Gets the stored horizontal position.
	/// </summary>
	public float GetLastX()
	{
		return this.lastX;
	}

	/// <summary>
	/// Sets the stored horizontal position.
	/// </summary>
	private void SetLastX(float value)
	{
		this.lastX = value;
	}

	/// <summary>
	/// Gets the stored vertical position.
	/// </summary>
	public float GetLastY()
	{
		return this.lastY;
	}

	/// <summary>
	/// Sets the stored vertical position.
	/// </summary>
	private void SetLastY(float value)
	{
		this.lastY = value;
	}

	/// <summary>
	/// Gets a value indicating whether a line to the stored position was emitted.
	/// </summary>
	public bool IsPositionSet()
	{
		return this.isPositionSet;
	}

	/// <summary>
	/// Sets a value indicating whether a line to the stored position was emitted.
	/// </summary>
	private void SetPositionSet(bool value)
	{
		this.isPositionSet = value;
	}

	public void WriteDocument(AiDocument document, AiDocumentContext context, string name, Aspose.PSD.FileFormats.Ai.AiFormatVersion version, ValueConverter converter)
	{
		ItemListNotifier removed = new ItemListNotifier();
		IAiDocumentWriter writer = context.Pop();
		removed.Push(writer);
		while (!(writer is AiVersionRecord))
		{
			writer = context.Pop();
			removed.Push(writer);
		}
		this.SetLastX((writer as AiVersionRecord).OffsetX());
		this.SetLastY((writer as AiVersionRecord).OffsetY());
		while (removed.Peek() != null)
			context.Push(removed.Pop());
	}

	public void WriteStyle(IAttributeSetter setter)
	{
		PointF current = setter.aeow();
		if (current.X != this.GetLastX() || setter.aeow().Y != this.GetLastY())
		{
			this.SetPositionSet(true);
			AiShapeRenderer renderer = new AiShapeRenderer(setter.aeow().yqa(), setter.aeow(), setter.aeow(), setter.aeow(), setter.aeow(), setter.aeow().nyn());
			renderer.ulo((float)(int)Math.Round(setter.aeow().X, MidpointRounding.AwayFromZero), (float)(int)Math.Round(setter.aeow().Y, MidpointRounding.AwayFromZero), (float)(int)Math.Round(this.GetLastX(), MidpointRounding.AwayFromZero), (float)(int)Math.Round(this.GetLastY(), MidpointRounding.AwayFromZero), setter.aeow().nyn());
			setter.SetAttribute(new PointF(this.GetLastX(), this.GetLastY()));
		}
	}

	public void WriteLayer(CanvasContext canvas, IGraphicsState state)
	{
		if (canvas.GetZoomX() != this.GetLastX() || canvas.GetZoomY() != this.GetLastY())
		{
			this.SetPositionSet(true);
			canvas.AddLine(new PointF(canvas.GetZoomX(), canvas.GetZoomY()), new PointF(this.GetLastX(), this.GetLastY()));
			canvas.SetClipFlag(true);
			canvas.SetZoomX(this.GetLastX());
			canvas.SetZoomY(this.GetLastY());
		}
	}
}
