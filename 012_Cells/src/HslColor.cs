/*
 * Holds a color as hue, saturation and luminance, keeping hue within 0 to 360 and the other two
 * within 0 to 1 by clamping in the constructor and every setter. Conversion to and from
 * System.Drawing.Color goes through ColorMath, and Equals and GetHashCode work on the three stored
 * values exactly.
 */
using System.Drawing;

internal sealed class HslColor
{
   private double hue;
   private double saturation;
   private double luminance;

   internal HslColor()
   {
      this.hue = 0.0;
      this.saturation = 0.0;
      this.luminance = 0.0;
   }

   /// <summary>
   /// Out-of-range values are clamped, not rejected, so (400, -0.2, 0.5) stores 360, 0, 0.5. Hue
   /// 360 stays 360 rather than wrapping to 0. NaN fails both comparisons and is stored as given.
   /// </summary>
   internal HslColor(double a, double b, double e)
   {
      if (a > 360.0)
      {
         this.hue = 360.0;
      }
      else if (a < 0.0)
      {
         this.hue = 0.0;
      }
      else
      {
         this.hue = a;
      }

      if (b > 1.0)
      {
         this.saturation = 1.0;
      }
      else if (b < 0.0)
      {
         this.saturation = 0.0;
      }
      else
      {
         this.saturation = b;
      }

      if (e > 1.0)
      {
         this.luminance = 1.0;
      }
      else if (e < 0.0)
      {
         this.luminance = 0.0;
      }
      else
      {
         this.luminance = e;
      }
   }

   /// <summary>
   /// Copies the three components of the HslColor that ColorMath.ToHsl returns; SetFromColor does
   /// the same on an existing instance.
   /// </summary>
   internal HslColor(Color a)
   {
      HslColor converted = ColorMath.ToHsl(a);
      this.hue = converted.Hue();
      this.saturation = converted.Saturation();
      this.luminance = converted.Luminance();
   }

   internal static readonly HslColor Empty = new HslColor();

   internal double Hue()
   {
      return this.hue;
   }

   /// <summary>
   /// Same clamping as the constructor: 400 becomes 360 and -10 becomes 0.
   /// </summary>
   internal void Hue(double a)
   {
      if (a <= 360.0)
      {
         if (a < 0.0)
         {
            this.hue = 0.0;
         }
         else
         {
            this.hue = a;
         }
      }
      else
      {
         this.hue = 360.0;
      }
   }

   internal double Saturation()
   {
      return this.saturation;
   }

   internal void Saturation(double a)
   {
      if (a <= 1.0)
      {
         if (a < 0.0)
         {
            this.saturation = 0.0;
         }
         else
         {
            this.saturation = a;
         }
      }
      else
      {
         this.saturation = 1.0;
      }
   }

   internal double Luminance()
   {
      return this.luminance;
   }

   internal void Luminance(double a)
   {
      if (a <= 1.0)
      {
         if (a < 0.0)
         {
            this.luminance = 0.0;
         }
         else
         {
            this.luminance = a;
         }
      }
      else
      {
         this.luminance = 1.0;
      }
   }

   /// <summary>
   /// XOR of the three component hashes. Values equal under Equals hash alike, and swapped
   /// components, such as saturation 0.2 with luminance 0.3 and the reverse, also collide.
   /// </summary>
   public override int GetHashCode()
   {
      int hash = this.Hue().GetHashCode();
      hash ^= this.Saturation().GetHashCode();
      hash ^= this.Luminance().GetHashCode();
      return hash;
   }

   /// <summary>
   /// Null and any non-HslColor are unequal, and components are compared with exact double
   /// equality, without tolerance.
   /// </summary>
   public override bool Equals(object a)
   {
      HslColor other = a as HslColor;
      if (other == null)
      {
         return false;
      }

      return other.hue == this.hue &&
             other.saturation == this.saturation &&
             other.luminance == this.luminance;
   }

   /// <summary>
   /// Hands ColorMath.FromHsl a new instance with the same, already clamped, values rather than
   /// this object.
   /// </summary>
   internal Color ToColor()
   {
      return ColorMath.FromHsl(new HslColor(this.Hue(), this.Saturation(), this.Luminance()));
   }

   internal void SetFromColor(Color a)
   {
      HslColor converted = ColorMath.ToHsl(a);
      this.hue = converted.Hue();
      this.saturation = converted.Saturation();
      this.luminance = converted.Luminance();
   }
}
