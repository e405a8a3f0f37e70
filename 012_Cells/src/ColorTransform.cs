/*
 * Maps colors through a subclass's Transform; TransformAll overwrites the given array in place and
 * returns null for null.
 */
using System.Drawing;

internal abstract class ColorTransform
{
	public abstract Color Transform( Color color );

	public Color[] TransformAll( Color[] colors )
	{
		if ( colors == null )
		{
			return null;
		}
		for ( int i = 0; i < colors.Length; i++ )
		{
			colors[i] = Transform( colors[i] );
		}
		return colors;
	}
}
