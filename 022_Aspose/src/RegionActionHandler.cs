/*
 * Delegate that receives a RegionAction value and returns no result.
 */
using Aspose.PSD;

internal delegate void RegionActionHandler(RegionAction action);
