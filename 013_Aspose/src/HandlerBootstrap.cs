/*
 * Registers six IPageProvider instances with CodecRegistry through one static call, in the order
 * listed; the instance constructor does nothing.
 */
#nullable disable
internal sealed class HandlerBootstrap
{
  public HandlerBootstrap()
  {
  }

  internal static void RegisterAll()
  {
    CodecRegistry.RegisterProvider((IPageProvider) new GifFormatHandler());
    CodecRegistry.RegisterProvider((IPageProvider) new TiffFormat());
    CodecRegistry.RegisterProvider((IPageProvider) new ModuleThree());
    CodecRegistry.RegisterProvider((IPageProvider) new PngEncoderSetup());
    CodecRegistry.RegisterProvider((IPageProvider) new ModuleFive());
    CodecRegistry.RegisterProvider((IPageProvider) new DefaultComponent());
  }
}
