/*
 * An IPriorityMatcher that also supplies a display name, a description and a category string.
 */
using SelneNo.FileFormats.Psd;
using SelneNo.FileFormats.Psd.Layers;
using SelneNo.Extensions;

internal interface IDescribedItem : IPriorityMatcher
{
    string GetDisplayName();

    string GetDescription();

    string GetCategory();
}
