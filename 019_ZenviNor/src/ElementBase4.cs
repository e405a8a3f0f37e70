/// <summary>
/// Base for drawable elements that hold an owner, a position, a scale, a weight, a brush and four
/// boolean states, each behind a virtual getter and setter that a subclass can override. The
/// constructor sets Position to (0, 0) and then stores the owner, and scale starts at 0.1. Weight
/// starts at 0, the brush holds its type's default value, and all four flags start false until a
/// setter changes them. CreateBrush is abstract and is not called inside this class, so each
/// subclass decides how and when a brush is produced.
/// </summary>
internal abstract class ElementBase4
{
	internal EntityColor owner;

	internal Offset2D Position;

	internal float scale = 0.1f;

	internal float weight;

	internal Color5 brush;

	internal bool IsVisible;

	internal bool isEnabled;

	internal bool isSelected;

	internal bool isLocked;

	public abstract Color5 CreateBrush();

	public ElementBase4(EntityColor drawing)
	{
		InitializePosition();
		owner = drawing;
	}

	private void InitializePosition()
	{
		Position = new Offset2D(0f, 0f);
	}

	public virtual EntityColor GetOwner()
	{
		return owner;
	}

	public virtual void SetOwner(EntityColor value)
	{
		owner = value;
	}

	public virtual Offset2D GetPosition()
	{
		return Position;
	}

	public virtual void SetPosition(Offset2D value)
	{
		Position = value;
	}

	public virtual float GetScale()
	{
		return scale;
	}

	public virtual void SetScale(float value)
	{
		scale = value;
	}

	public virtual Color5 GetBrush()
	{
		return brush;
	}

	public virtual void SetBrush(Color5 value)
	{
		brush = value;
	}

	public virtual bool GetIsVisible()
	{
		return IsVisible;
	}

	public virtual void SetIsVisible(bool value)
	{
		IsVisible = value;
	}

	public virtual bool GetIsEnabled()
	{
		return isEnabled;
	}

	public virtual void SetIsEnabled(bool value)
	{
		isEnabled = value;
	}

	public virtual bool GetIsSelected()
	{
		return isSelected;
	}

	public virtual void SetIsSelected(bool value)
	{
		isSelected = value;
	}

	public virtual bool GetIsLocked()
	{
		return isLocked;
	}

	public virtual void SetIsLocked(bool value)
	{
		isLocked = value;
	}

	public virtual float GetWeight()
	{
		return weight;
	}

	public virtual void SetWeight(float value)
	{
		weight = value;
	}
}
