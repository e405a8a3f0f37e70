/*
 * Delegate that accepts any number of object arguments and returns an array of custom font data
 * entries.
 */
using System;

internal delegate Aspose.PSD.CustomFontHandler.CustomFontData[] CustomFontFactory(params Object[] args);
