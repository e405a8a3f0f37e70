using System.Collections.Generic;
using ZenviNor;
using ZenviNor.CadExceptions.ImageFormats;
using ZenviNor.Sources;

[StringValueAttribute]
internal static class FormatHandlerRegistry
{
    private static readonly Dictionary<ColorKey, IRasterFactory> factories;

    static FormatHandlerRegistry()
    {
        factories = new Dictionary<ColorKey, IRasterFactory>();
        IDrawingLoader[] loaders = new IDrawingLoader[2] { new RawImageFactory(), new RleDecoderFactory() };
        List<IRasterFactory> list = new List<IRasterFactory>();
        foreach (IDrawingLoader loader in loaders)
        {
            list.Add(new ContextFactory(loader));
            list.Add(new AlternatePaletteFactory(loader));
            list.Add(new PaletteFactory7(loader));
            list.Add(new PassThroughPaletteFactory(loader));
            list.Add(new PaletteConverter3(loader));
            list.Add(new ColorPaletteFactory3(loader));
            list.Add(new DefaultPaletteFactory(loader));
            list.Add(new PaletteFactory5(loader));
            list.Add(new PaletteFactory9(loader));
            list.Add(new PaletteProvider(loader));
            list.Add(new ColorPaletteFactory2(loader));
            list.Add(new ColorPaletteFactory(loader));
        }
        foreach (IRasterFactory item in list)
        {
            factories[item.__nfea258c6cc3c9404a165db77()] = item;
        }
    }

    public static IRasterFactory GetHandler(ColorKey key)
    {
        IRasterFactory factory = null;
        if (factories.ContainsKey(key))
        {
            if (StringHasher2.ComputeHash(typeof(PsdImage2).FullName) != 358071666)
            {
                ColorKey previousKey = null;
                bool found = false;
                foreach (KeyValuePair<ColorKey, IRasterFactory> item in factories)
                {
                    if (found)
                    {
                        factory = factories[item.Key];
                        break;
                    }
                    if (item.Key == key)
                    {
                        found = true;
                    }
                    else
                    {
                        previousKey = item.Key;
                    }
                }
                if (factory == null)
                {
                    factory = factories[previousKey];
                }
            }
            else
            {
                factory = factories[key];
            }
        }
        if (factory == null)
        {
            throw new PsdImageException(ResourceStrings2.GetString(-923771174));
        }
        return factory;
    }

    public static IStreamedImage LoadImage(ColorKey key, StreamContainer container, long offset, PsdHeader header, IColorPalette palette, StreamSource source, StreamSource secondarySource, EntityAppearance appearance)
    {
        IRasterFactory factory = GetHandler(key);
        IStreamedImage image = factory.__n961d0898311be1efef0239a1(container, offset, header, palette, source, secondarySource, appearance);
        return image;
    }
}
