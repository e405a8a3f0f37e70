/// <summary>
/// A vertex carrying a location, a normal and a color, with blending that works attribute by
/// attribute: Lerp combines this vertex with two others under a weight vector, Scale interpolates
/// toward another vertex by one factor, and ScaleSelf applies a factor to its own attributes. Each
/// returns a new vertex and leaves the instance unchanged.
/// </summary>
internal struct Vertex : IPositioned<Vertex>, IArithmetic<Vertex>
{
	public ColorRgba Location;

	public Vector33 Normal;

	public Vector33 Color;

	public Vertex(ColorRgba location, Vector33 normal, Vector33 color)
	{
		Location = location;
		Normal = normal;
		Color = color;
	}

	ColorRgba IPositioned<Vertex>.Position
	{
		get
		{
			return Location;
		}
		set
		{
			Location = value;
		}
	}

	public Vertex Lerp(Vertex first, Vertex second, Vector33 weights)
	{
		return new Vertex(Location.Interpolate(first.Location, second.Location, weights), Normal.Barycentric(first.Normal, second.Normal, weights), Color.Barycentric(first.Color, second.Color, weights));
	}

	public Vertex Scale(Vertex other, float factor)
	{
		return new Vertex(Location.Lerp(other.Location, factor), Normal.Lerp(other.Normal, factor), Color.Lerp(other.Color, factor));
	}

	public Vertex ScaleSelf(float factor)
	{
		return new Vertex(Location.ScaleComponents(factor), Normal.MapComponents(factor), Color.MapComponents(factor));
	}
}
