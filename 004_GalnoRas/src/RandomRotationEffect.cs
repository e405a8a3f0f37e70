/*
 * Rotates raster images by a random signed angle built from configurable settings. Other image
 * types are left untouched.
 */
using System.Collections.Generic;
using SelneNo;


internal sealed class RandomRotationEffect : ImageTransform
{
	private float minAngle = 0.5f;

	private int randomAngleMax = 1;

	public RandomRotationEffect(Dictionary<string, string> config)
		: base(config)
	{
		if (config.ContainsKey("minAngle"))
		{
			// float.TryParse writes 0 on failure, so an unparsable value replaces the 0.5 default
			// with 0. The same holds for randomAngleMax below.
			float.TryParse(config["minAngle"], out minAngle);
		}
		if (config.ContainsKey("randomAngleMax"))
		{
			int.TryParse(config["randomAngleMax"], out randomAngleMax);
		}
	}

	internal override void Apply(Image image, Graphics graphics)
	{
		if (image is RasterImage rasterImage)
		{
			// The magnitude is minAngle plus RandomBelow(randomAngleMax), and NextSign() sets its
			// direction.
			rasterImage.Rotate(NextSign() * (minAngle + RandomBelow(randomAngleMax)), true, Color.Transparent);
		}
	}
}
