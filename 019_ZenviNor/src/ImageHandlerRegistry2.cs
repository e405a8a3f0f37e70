/*
 * Builds a rasterizer for an image by looking up a factory delegate registered for the image's
 * runtime type. All three operations share one static dictionary, which the static constructor
 * creates before its other setup runs. Dispatch returns null when no factory is registered for the
 * type.
 */
using ZenviNor;
using System;
using System.Collections.Generic;

/// <summary>
/// Registry of renderer factories keyed by image type.
/// </summary>
internal static class ImageHandlerRegistry2
{
  private static readonly System.Collections.Generic.Dictionary<Type, ImageHandlerRegistry2.ImageHandler> handlers;

  static ImageHandlerRegistry2()
  {
    ImageHandlerRegistry2.handlers = new System.Collections.Generic.Dictionary<Type, ImageHandlerRegistry2.ImageHandler>();
    Bootstrapper.LoadAssembly((ConfigKey) 5);
  }

  internal delegate IRasterizer ImageHandler(Image p0, FillMode p1, string p2);

  /// <exclude />
  public static IRasterizer Dispatch(Image image, FillMode options, string toolExecutablePath)
  {
    // The lookup matches the exact runtime type, so a subclass of a registered type finds no
    // handler and gets null.
    Type type = ((object) image).GetType();
    ImageHandlerRegistry2.ImageHandler handler;
    return !ImageHandlerRegistry2.handlers.TryGetValue(type, out handler) ? (IRasterizer) null : handler(image, options, toolExecutablePath);
  }

  /// <exclude />
  public static void Register(Type t, ImageHandlerRegistry2.ImageHandler handler)
  {
    if (handler == null)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923418983));
    if (t == (Type) null)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923419026));
    // Dictionary.Add throws ArgumentException if the type is already registered, so Unregister
    // must come first to replace a handler.
    ImageHandlerRegistry2.handlers.Add(t, handler);
  }

  /// <exclude />
  public static void Unregister(Type t)
  {
    if (t == (Type) null)
      throw new ArgumentNullException(ResourceStrings2.GetString(-923419021));
    // Removing a type that is not registered does nothing, so calling Unregister twice does not
    // throw.
    ImageHandlerRegistry2.handlers.Remove(t);
  }
}
