/*
 * Holds the rendering context shared by all builders and picks the builder for an element from its
 * overflow action. Plugins are asked first. Otherwise a block's own Overflow can replace the
 * inherited action, and the action type selects the builder class. CreateDesigner gets a designer
 * from a builder and links it to its parent in both directions. SetContext swaps graphics and page
 * settings between pages, so builders made after it receive the current page's values.
 */
using Aspose.OMR.Api.Plugins;
using Aspose.OMR.Exceptions;
using Aspose.OMR.Generation.CoordinateMapping;
using Aspose.OMR.Generation.Designers.Builders;
using Aspose.OMR.Generation.Drawers;
using Aspose.OMR.Generation.MovementVectors;
using Aspose.OMR.Generation.OverflowActions;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Aspose.OMR.Generation.Designers;

using Aspose.OMR.Generation.Config;
using Aspose.OMR.Generation.Config.Elements;
using Aspose.OMR.Generation.Config.Elements.Parents;

internal sealed class DesignDirector
{
    private readonly BaseMovementVector movementVector;
    private readonly DefaultSetter defaultSetter;
    private readonly TemplateCreator templateCreator;
    private Graphics graphics;
    private readonly ImageDrawer imageDrawer;
    private readonly GenerationResult generationResult;
    private GlobalPageSettings pageSettings;
    private List<PluginContent> plugins;

    /// <summary>
    /// Plugins default to null, which TryGetPluginBuilder treats like an empty list.
    /// </summary>
    internal DesignDirector(BaseMovementVector movementVector, DefaultSetter defaultSetter, Graphics graphics, TemplateCreator templateCreator, ImageDrawer imageDrawer, GenerationResult generationResult, GlobalPageSettings pageSettings, List<PluginContent> plugins = null)
    {
        this.generationResult = generationResult;
        this.movementVector = movementVector;
        SetGraphics(graphics);
        this.defaultSetter = defaultSetter;
        this.templateCreator = templateCreator;
        this.imageDrawer = imageDrawer;
        SetPageSettings(pageSettings);
        this.plugins = plugins;
    }

    private BaseMovementVector GetMovementVector() => movementVector;

    private DefaultSetter GetDefaultSetter() => defaultSetter;

    private TemplateCreator GetTemplateCreator() => templateCreator;

    private Graphics GetGraphics() => graphics;

    private void SetGraphics(Graphics value)
    {
        graphics = value;
    }

    private ImageDrawer GetImageDrawer() => imageDrawer;

    private GenerationResult GetGenerationResult() => generationResult;

    private GlobalPageSettings GetPageSettings() => pageSettings;

    private void SetPageSettings(GlobalPageSettings value)
    {
        pageSettings = value;
    }

    /// <summary>
    /// A null parent marks a root designer, such as a page's, which stays unlinked.
    /// </summary>
    internal BaseElementDesigner CreateDesigner(BaseBuilder builder, BaseConfig config, ParentElementDesigner parent)
    {
        BaseElementDesigner designer = builder.GetDesigner(config);
        if (parent != null)
        {
            parent.AddChild(designer);
            designer.SetParent(parent);
        }
        return designer;
    }

    internal void SetContext(Graphics graphics, GlobalPageSettings pageSettings)
    {
        SetGraphics(graphics);
        SetPageSettings(pageSettings);
    }

    /// <summary>
    /// The internal entry point always lets a BlockConfig's own Overflow replace the given action.
    /// </summary>
    internal BaseBuilder CreateBuilder(OverflowAction overflowAction, BaseConfig config, ParentElementDesigner parent)
    {
        return CreateBuilder(overflowAction, config, parent, true);
    }

    /// <summary>
    /// Plugins see the original action before any block override. E.g. a block with Overflow = Wrap
    /// under a Clip parent gets an ElementDesignerBuilder; with no Overflow of its own it gets an
    /// ElementDesignerFactory.
    /// </summary>
    private BaseBuilder CreateBuilder(OverflowAction overflowAction, BaseConfig config, ParentElementDesigner parent, bool applyBlockOverflow)
    {
        BaseBuilder pluginBuilder;
        if (TryGetPluginBuilder(overflowAction, config, out pluginBuilder, parent))
        {
            return pluginBuilder;
        }
        BlockConfig blockConfig;
        if (applyBlockOverflow && (blockConfig = (config as BlockConfig)) != null && blockConfig.Overflow != null)
        {
            overflowAction = blockConfig.Overflow;
        }
        // Null and NoClip both give a plain ElementBuilder. Unlike the Clip and Wrap builders, it
        // is not given the parent designer.
        if (overflowAction == null || overflowAction is NoClip)
        {
            return new ElementBuilder(GetMovementVector(), GetDefaultSetter(), GetGraphics(), GetTemplateCreator(), GetImageDrawer(), GetGenerationResult(), this, GetPageSettings());
        }
        if (overflowAction is Clip)
        {
            return new ElementDesignerFactory(GetMovementVector(), GetDefaultSetter(), GetGraphics(), GetTemplateCreator(), GetImageDrawer(), GetGenerationResult(), this, GetPageSettings(), parent);
        }
        if (overflowAction is Wrap)
        {
            return new ElementDesignerBuilder(GetMovementVector(), GetDefaultSetter(), GetGraphics(), GetTemplateCreator(), GetImageDrawer(), GetGenerationResult(), this, GetPageSettings(), parent);
        }
        // A fallback is resolved once against this config, and a fallback that resolves to another
        // fallback is rejected. The recursive call passes false so that the block's own Overflow,
        // possibly this same fallback, cannot replace the resolved action and start the cycle
        // again.
        if (overflowAction is FallbackOverflowAction)
        {
            FallbackOverflowAction fallback = overflowAction as FallbackOverflowAction;
            OverflowAction baseAction = fallback.Resolve(config);
            if (baseAction is FallbackOverflowAction)
            {
                throw new InvalidConfigurationException(StringResolver.Lookup(-1098460238));
            }
            // The resolved action goes through the plugin check again.
            return CreateBuilder(baseAction, config, parent, false);
        }
        // Reached only by an action type that none of the checks above handles.
        throw new NotImplementedException(StringResolver.Lookup(-1098460637) + overflowAction.GetType().Name);
    }

    /// <summary>
    /// Plugins are tried in list order, and the first one that reports a builder wins.
    /// </summary>
    private bool TryGetPluginBuilder(OverflowAction overflowAction, BaseConfig config, out BaseBuilder builder, ParentElementDesigner parent)
    {
        builder = null;
        if (plugins == null || plugins.Count == 0)
        {
            return false;
        }
        foreach (PluginContent current in this.plugins)
        {
            if (current.TryGetBuilder(overflowAction, config, this.GetMovementVector(), this.GetDefaultSetter(), this.GetGraphics(), this.GetTemplateCreator(), this.GetImageDrawer(), this.GetGenerationResult(), this, this.GetPageSettings(), parent, out builder))
            {
                return true;
            }
        }
        return false;
    }
}
