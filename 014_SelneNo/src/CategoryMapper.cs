/// <summary>
/// Chooses a category from the planar-configuration value and a sample count. When planarity is 0
/// the result is always 0. Otherwise a count of 0 gives 0, a count of 1 or 2 gives 1, and any other
/// count, negative ones included, gives 2, so 4 samples in non-zero mode map to 2.
/// </summary>
internal sealed class CategoryMapper
{
      private int planarity;

      public CategoryMapper(int tiffPlanarity)
      {
            this.planarity = tiffPlanarity;
      }

      public int MapByMode(int samplesPerPixel)
      {
            int result;
            if (this.planarity == 0)
            {
                  result = this.MapContiguous(samplesPerPixel);
            }
            else
            {
                  result = this.MapPlanar(samplesPerPixel);
            }
            return result;
      }

      private int MapContiguous(int samplesPerPixel)
      {
            return 0;
      }

      private int MapPlanar(int samplesPerPixel)
      {
            int result;
            if (samplesPerPixel == 0)
            {
                  result = 0;
            }
            else if (samplesPerPixel == 1 || samplesPerPixel == 2)
            {
                  result = 1;
            }
            else
            {
                  result = 2;
            }
            return result;
      }
}
