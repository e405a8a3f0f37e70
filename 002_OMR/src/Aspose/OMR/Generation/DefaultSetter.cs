/*
 * Works out the page-wide defaults that element configs fall back to, and holds the drawing
 * resources they render with. The constructor first fills gaps in the settings object it is given,
 * then picks the movement vector from that object's writing direction. Each OrDefault method tries
 * the element's own value, then the page setting, then a fixed value, and treats 0 or null as
 * unset. ApplyConfigDefaults walks a config tree and passes this instance to each node's
 * SetDefaultValues. ImageDrawer swaps in new pens, fonts and a bubble diameter through
 * SetRenderingResources for every page it sets up.
 */
using Aspose.OMR.Exceptions;
using System.Drawing;

namespace Aspose.OMR.Generation;

using Aspose.OMR.Generation.Config;
using Aspose.OMR.Generation.Config.Enums;
using Aspose.OMR.Generation.Config.Elements.Parents;
using Aspose.OMR.Generation.MovementVectors;
using Aspose.OMR.Generation.WritingSystems;

internal sealed class DefaultSetter
{
    internal SolidBrush TextBrush;
    internal Font TextFont;
    internal Pen BubblePen;
    internal Pen BlackPen;
    internal Font NumberFont;
    internal int BubbleDiameter;

    private readonly GlobalPageSettings pageSettings;
    private readonly BaseMovementVector movementVector;
    /// <summary>
    /// True while BubblePen is the pen this class made in its constructor, which makes this class
    /// responsible for disposing of it.
    /// </summary>
    private bool ownsBubblePen = true;

    internal DefaultSetter(GlobalPageSettings settings)
    {
        // Must run first: it sets a missing writing system and long-word mode on the passed
        // settings object itself, and the next line reads the direction from that writing system.
        pageSettings = NormalizeSettings(settings);
        movementVector = CreateMovementVector(GetSettings().WritingSystem.Direction());
        BlackPen = new Pen(System.Drawing.Color.Black, 3);
        // The bubble pen starts 3 wide in the page's bubble colour; SetRenderingResources later
        // replaces it with the drawer's pen.
        BubblePen = new Pen(System.Drawing.Color.FromName(settings.BubbleColor.ToString()), 3);
    }

    internal WritingSystem GetWritingSystem() => GetSettings().WritingSystem;

    private GlobalPageSettings GetSettings() => pageSettings;

    internal BaseMovementVector GetMovementVector() => movementVector;

    internal string FontFamilyOrDefault(string fontFamily)
    {
        if (!string.IsNullOrWhiteSpace(fontFamily))
        {
            return fontFamily;
        }
        if (!string.IsNullOrWhiteSpace(GetSettings().FontFamily))
        {
            return GetSettings().FontFamily;
        }
        return StringResolver.Lookup(-1098460364);
    }

    /// <summary>
    /// The argument wins if it is non-zero, then a non-zero page font size, else 6 for small text
    /// or 12. E.g. (0, true) with a page size of 0 gives 6, but with a page size of 10 it gives 10,
    /// because small only matters when nothing is set.
    /// </summary>
    internal int FontSizeOrDefault(int fontSize, bool small)
    {
        if (fontSize != 0)
        {
            return fontSize;
        }
        if (GetSettings().FontSize != 0)
        {
            return GetSettings().FontSize;
        }
        if (small)
        {
            return 6;
        }
        return 12;
    }

    internal FontStyle FontStyleOrDefault(FontStyle fontStyle)
    {
        if ((int)fontStyle != 0)
        {
            return fontStyle;
        }
        if ((int)GetSettings().FontStyle != 0)
        {
            return
                GetSettings().FontStyle;
        }
        return FontStyle.Regular;
    }

    internal BubbleSize BubbleSizeOrDefault(BubbleSize bubbleSize)
    {
        if ((int)bubbleSize != 0)
        {
            return bubbleSize;
        }
        if ((int)GetSettings().BubbleSize != 0)
        {
            return GetSettings().BubbleSize;
        }
        return BubbleSize.Normal;
    }

    /// <summary>
    /// The second level is the parent's alignment rather than a page setting, and the last level
    /// comes from the movement vector, so an unset alignment follows the writing direction.
    /// </summary>
    internal AlignmentEnum AlignmentOrDefault(AlignmentEnum alignment, AlignmentEnum parentAlignment)
    {
        if (alignment != 0)
        {
            return alignment;
        }
        if (parentAlignment != 0)
        {
            return parentAlignment;
        }
        return GetMovementVector().GetDefaultAlignment();
    }

    /// <summary>
    /// Only negative values count as unset, so 0 is kept: (-1, 5) gives 5 and (0, 5) gives 0.
    /// </summary>
    internal int PickNonNegative(int value, int fallback)
    {
        if (value >= 0)
        {
            return value;
        }
        return fallback;
    }

    internal bool MultiselectOrDefault(bool? multiselect)
    {
        if (multiselect.HasValue)
        {
            return multiselect.Value;
        }
        return GetSettings().Multiselect;
    }

    internal System.Drawing.Color GetBubbleColor() => System.Drawing.Color.FromName(GetSettings().BubbleColor.ToString());

    /// <summary>
    /// Recurses over the whole tree, parent before children. A null config is not a ParentConfig,
    /// so it reaches ApplyOwnDefaults, which ignores it; null children are skipped the same way.
    /// </summary>
    internal void ApplyConfigDefaults(BaseConfig config)
    {
        if (config is ParentConfig)
        {
            ApplyParentDefaults(config as ParentConfig);
            return;
        }
        ApplyOwnDefaults(config);
    }

    private GlobalPageSettings NormalizeSettings(GlobalPageSettings settings)
    {
        settings.WritingSystem = ResolveWritingSystem(settings);
        settings.LongWordHandling = ResolveLongWordHandling(settings);
        return settings;
    }

    /// <summary>
    /// Any other directionality throws InvalidConfigurationException, with the value appended to
    /// the message.
    /// </summary>
    private BaseMovementVector CreateMovementVector(Directionality directionality)
    {
        return directionality switch
        {
            Directionality.LeftToRight => new LeftToRightVector(),
            Directionality.RightToLeft => new RightToLeftVector(),
            _ => throw new InvalidConfigurationException(StringResolver.Lookup(-1098460411) + directionality),
        };
    }

    private WritingSystem ResolveWritingSystem(GlobalPageSettings settings)
    {
        if (settings == null || settings.WritingSystem == null)
        {
            return new Western();
        }
        return settings.WritingSystem;
    }

    private LongWordHandling ResolveLongWordHandling(GlobalPageSettings settings)
    {
        if (settings.LongWordHandling == LongWordHandling.NotSet)
        {
            return LongWordHandling.DrawOver;
        }
        return settings.LongWordHandling;
    }

    private void ApplyParentDefaults(ParentConfig config)
    {
        ApplyOwnDefaults(config);
        if (config == null || config.Children == null)
        {
            return;
        }
        foreach (BaseConfig current in config.Children)
        {
            ApplyConfigDefaults(current);
        }
    }

    /// <summary>
    /// Called at each page setup. The constructor's pen is disposed only on the first call, and
    /// only if a different pen arrives. ownsBubblePen then stays false, so later calls never
    /// dispose pens that belong to the caller.
    /// </summary>
    internal void SetRenderingResources(SolidBrush textBrush, Font textFont, Pen bubblePen, Font numberFont, int bubbleDiameter)
    {
        TextBrush = textBrush;
        TextFont = textFont;
        if (ownsBubblePen && BubblePen != bubblePen)
        {
            BubblePen.Dispose();
        }
        ownsBubblePen = false;
        BubblePen = bubblePen;
        NumberFont = numberFont;
        BubbleDiameter = bubbleDiameter;
    }

    private void ApplyOwnDefaults(BaseConfig config)
    {
        if (config == null)
        {
            return;
        }
        config.SetDefaultValues(this);
    }
}
