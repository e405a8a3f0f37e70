/*
 * Static helpers that fetch a Shading stored under an integer key, or create one, and then set its
 * Texture or one of its two colors from a QCQ value. Both color setters pick an entry from
 * colors.c3() at the index value.K().
 */
using ZenbeMex;




internal static class ShadingHelper

{

    internal static Shading GetOrCreateShading(

      Hw attributes,

      int key)

    {

      Shading shading = (Shading) attributes.n(key);

      // When the lookup yields null, a new Shading is created and handed to attributes.m under the
      // same key before it is returned.
      if (shading == null)

      {

        shading = new Shading();

        attributes.m(key, shading);

      }

      return shading;

    }



    internal static void SetTextureFromPattern(

      Shading shading,

      QCQ value)

    {

      // The pattern index passes through JCQ.N and then yCB.h, whereas SetTextureFromValue
      // converts value.p() through kCQ.u instead.
      shading.Texture = yCB.h(JCQ.N(value.K()));

    }



    internal static void ApplyFirstColor(

      MCQ colors,

      Shading shading,

      QCQ value)

    {

      shading.U(colors.c3()[value.K()]);

    }



    internal static void ApplySecondColor(

      MCQ colors,

      Shading shading,

      QCQ value)

    {

      shading.X(colors.c3()[value.K()]);

    }



    internal static void SetTexture(

      Shading shading,

      ZenbeMex.TextureIndex texture)

    {

      shading.Texture = texture;

    }



    internal static void SetTextureFromValue(

      Shading shading,

      QCQ value)

    {

      shading.Texture = (TextureIndex) kCQ.u(value.p(), false);

    }

}
