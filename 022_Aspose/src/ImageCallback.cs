/*
 * Callback that receives an Int32 index and an image; IImageListener.Subscribe takes it as a
 * parameter.
 */
using System;
using Aspose.PSD;

internal delegate void ImageCallback(Int32 index, Image image);
