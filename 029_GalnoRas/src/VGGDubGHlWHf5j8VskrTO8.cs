using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using ZenbeMex;
using ZenbeMex.Loading;
using ZenbeMex.Saving;
using GalnoRas.HtmlCss.Css.Parsing;
using GalnoRas.Viewer.Logging;

#region Others
internal sealed class PdfPageWriter2 : PdfViewRenderer
{
    private readonly EmailDocumentLoader loader;

    private EmailDocumentLoader GetLoader()
    {
        return loader;
    }

    protected internal override void RenderPages(int[] pageNumbers, Stream output)
    {
        int[] zeroBasedPages = IndexArrays.ToZeroBased(pageNumbers);
        var options = new PdfSaveOptions();
        options.PageSet = new PageSet(zeroBasedPages);
        GetLoader().Payload().Save(output, options);
    }
}

#endregion
#region Others
internal static class FileTypeMap
{
    private static readonly Dictionary<string, string> fileTypesByExtension;
    private static readonly Dictionary<string, string> resourcesByFileType;

    static FileTypeMap()
    {
        resourcesByFileType = new Dictionary<string, string>
        {
            { StringTable.Lookup(678662320), ResourceStrings.GetStringResource23() },
            { StringTable.Lookup(678662299), ResourceStrings.GetStringResource20() },
            { StringTable.Lookup(678662377), ResourceStrings.GetStringResource17() },
            { StringTable.Lookup(678471427), ResourceStrings.GetStringResource15() },
            { StringTable.Lookup(678662398), ResourceStrings.GetStringResource05() },
            { StringTable.Lookup(678662339), ResourceStrings.GetStringResource14() },
            { StringTable.Lookup(678666231), ResourceStrings.GetStringResource01() },
            { StringTable.Lookup(678662353), ResourceStrings.GetStringResource02() },
            { StringTable.Lookup(678623106), ResourceStrings.GetStringResource11() },
            { StringTable.Lookup(678662191), ResourceStrings.GetStringResource03() },
            { StringTable.Lookup(678662200), ResourceStrings.GetStringResource07() },
            { StringTable.Lookup(678662196), ResourceStrings.GetStringResource12() },
            { StringTable.Lookup(678662171), ResourceStrings.GetStringResource24() },
            { StringTable.Lookup(678662251), ResourceStrings.GetStringResource10() },
            { StringTable.Lookup(678594881), ResourceStrings.GetStringResource04() },
            { StringTable.Lookup(678597006), ResourceStrings.GetStringResource21() },
            { StringTable.Lookup(678662266), ResourceStrings.GetStringResource13() },
            { StringTable.Lookup(678662260), ResourceStrings.GetStringResource19() },
            { StringTable.Lookup(678662214), ResourceStrings.GetStringResource22() },
            { StringTable.Lookup(678662226), ResourceStrings.GetStringResource16() },
            { StringTable.Lookup(678664098), ResourceStrings.GetStringResource18() },
            { StringTable.Lookup(678662703), ResourceStrings.GetStringResource08() }
        };
        fileTypesByExtension = new Dictionary<string, string>();
        AddExtensions(678662320, 678470198, 678470169, 678470156, 678470252, 678470263, 678470266, 678470220, 678470224, 678470062);
        AddExtensions(678662299, 678469841, 678469721, 678469679, 678469668, 678469751, 678469708, 678469681, 678471597, 678469654, 678469740, 678471610, 678664124, 678469646, 678469719);
        AddExtensions(678662377, 678471554, 678471574, 678471481, 678471576, 678471651, 678471478, 678471641, 678471639, 678471468, 678471672, 678471619);
        AddExtensions(678471427, 678471427);
        AddExtensions(678662398, 678664074, 678476696, 678476771, 678476674, 678664071, 678476694);
        AddExtensions(678662339, 678476792, 678476790, 678664093);
        AddExtensions(678666231, 678470939, 678471013, 678470984, 678470883, 678470929, 678470825, 678470865, 678470703, 678471027, 678470924, 678470822, 678470845);
        AddExtensions(678662353, 678476424, 678476422, 678476512, 678476481, 678476491);
        AddExtensions(678623106, 678471281, 678471247, 678471360, 678471167, 678664171, 678471311, 678471346, 678471301, 678471401, 678471398, 678471315, 678471332, 678471343, 678471420, 678664161, 678471370, 678471224, 678471180, 678471278, 678471291, 678471137, 678471184, 678664190, 678471236, 678471077, 678471091, 678471069, 678471047, 678471147, 678470970);
        AddExtensions(678662191, 678476748, 678476762);
        AddExtensions(678662200, 678470030, 678471203, 678470065, 678664138);
        AddExtensions(678662196, 678470052);
        AddExtensions(678662171, 678459239);
        AddExtensions(678662251, 678435979, 678436425, 678470166, 678476758, 678664128);
        AddExtensions(678594881, 678442681);
        AddExtensions(678597006, 678470234, 678471449);
        AddExtensions(678662266, 678476300);
        AddExtensions(678662260, 678476704, 678476714);
        AddExtensions(678662214, 678476592, 678476617, 678476571, 678476655, 678476561, 678476645, 678476558, 678476659, 678476615, 678476636, 678476467, 678476457, 678476454);
        AddExtensions(678662226, 678471391);
        AddExtensions(678664098, 678471505, 678471492, 678471524, 678471447, 678471534);
    }

    private static void AddExtensions(int fileTypeId, params int[] extensionIds)
    {
        var fileType = StringTable.Lookup(fileTypeId);
        foreach (var extensionId in extensionIds)
        {
            fileTypesByExtension.Add(StringTable.Lookup(extensionId), fileType);
        }
    }

    internal static TextDocumentSource DefaultFileType()
    {
        return new TextDocumentSource(StringTable.Lookup(678664156), ResourceStrings.GetStringResource01());
    }

    internal static TextDocumentSource FallbackFileType()
    {
        return new TextDocumentSource(StringTable.Lookup(678663973), ResourceStrings.GetStringResource09());
    }

    internal static string ResolveExtension(string f)
    {
        var extension = Path.GetExtension(f).Trim('.').Trim().ToLowerInvariant();
        string extensionString;
        if (!fileTypesByExtension.TryGetValue(extension, out extensionString))
        {
            return StringTable.Lookup(678662703);
        }
        return extensionString;
    }

    internal static TextDocumentSource GetRequiredFileType(string extensionString)
    {
        string contentType;
        if (!resourcesByFileType.TryGetValue(extensionString, out contentType))
        {
            throw new ArgumentException(string.Format(StringTable.Lookup(678663951), extensionString), StringTable.Lookup(678664051));
        }
        return new TextDocumentSource(extensionString + StringTable.Lookup(678664008), contentType);
    }

    internal static TextDocumentSource GetFileType(string fileNameOrExtension)
    {
        var extension = ResolveExtension(fileNameOrExtension);
        string contentType;
        if (!resourcesByFileType.TryGetValue(extension, out contentType))
        {
            resourcesByFileType.TryGetValue(StringTable.Lookup(678662703), out contentType);
        }
        return new TextDocumentSource(extension + StringTable.Lookup(678664008), contentType);
    }
}

#endregion
#region Others
internal sealed class RuntimeState2
{
    private long ticks;
    private string name;
    private bool isActive;

    private RuntimeState2()
    {
        Initialize();
    }

    public long Ticks()
    {
        return ticks;
    }

    private void SetTicks(long value)
    {
        ticks = value;
    }

    public string Name()
    {
        return name;
    }

    private void SetName(string value)
    {
        name = value;
    }

    public bool IsActive()
    {
        return isActive;
    }

    private void SetIsActive(bool value)
    {
        isActive = value;
    }

    public static RuntimeState2 Create(EntryList entries)
    {
        return (RuntimeState2)ResourceHost.GetHost().lwp(ResourceHost.GetResourceStream(), "", new object[] { entries });
    }

    public static RuntimeState2 CreateDefault()
    {
        return (RuntimeState2)ResourceHost.GetHost().lwp(ResourceHost.GetResourceStream(), "5>b<W<)lu0", null);
    }

    public static RuntimeState2 CreateFromStore()
    {
        return (RuntimeState2)ResourceHost.GetHost().lwp(ResourceHost.GetResourceStream(), "mSQk\\<)lu0", null);
    }

    private void Initialize()
    {
        var listOfConstructorParameters = new object[] { this };
        ResourceHost.GetHost().elx(ResourceHost.GetResourceStream(), "", listOfConstructorParameters);
    }
}

#endregion
#region Others
internal sealed class ResourceLoadLogger : IResourceLoadingCallback
{
    private readonly ILogger logger;

    public ResourceLoadLogger(ILogger logger)
    {
        this.logger = logger;
    }

    public ResourceLoadingAction ResourceLoading(ResourceLoadingArgs args)
    {
        var resourceUri = GetResourceUri(args);
        logger.Trace(string.Format(StringTable.Lookup(678700173), resourceUri));
        return ResourceLoadingAction.Skip;
    }

    private string GetResourceUri(ResourceLoadingArgs args)
    {
        if (!string.IsNullOrEmpty(args.Uri))
        {
            return args.Uri;
        }
        return args.OriginalUri;
    }
}

#endregion
#region Others
internal static class CssFunctionParser
{
    internal static ClipPath ParseValue(CssTokenStream state, RuleCollection operationContext)
    {
        int previousPosition = state.ConsumeWhitespace();
        if (state.IsAtEnd())
        {
            operationContext.Add(new FileLocation(state.GetTarget(), StringTable.Lookup(678519882)));
            return null;
        }
        var token = state.Read();
        if (token.GetValueType() == ComponentValueType.PreservedToken)
        {
            if (token.GetValueType() == ComponentValueType.PreservedToken && token.GetPreservedToken().__ne21344cafc12eb069cfbe3db() == CssTokenType.SemicolonToken)
            {
                state.Rewind(1);
                operationContext.Add(new FileLocation(token.GetTarget(), string.Format(StringTable.Lookup(678525829), previousPosition)));
                return null;
            }
            if (token.GetPreservedToken().__ne21344cafc12eb069cfbe3db() == CssTokenType.UrlToken)
            {
                var uri = (UrlFunctionToken)token.GetPreservedToken();
                if (TextFlow.jop(uri.GetName()))
                {
                    operationContext.Add(new FileLocation(uri.GetTarget(), StringTable.Lookup(678525711)));
                    return null;
                }
                Uri givenPath;
                if (!Uri.TryCreate(uri.GetName(), UriKind.RelativeOrAbsolute, out givenPath))
                {
                    operationContext.Add(new FileLocation(uri.GetTarget(), string.Format(StringTable.Lookup(678525768), uri.GetName())));
                    return null;
                }
                var clipPath = ClipPath.lzx(givenPath);
                return CompleteValue(state, token, clipPath, operationContext);
            }
            if (token.GetPreservedToken().__ne21344cafc12eb069cfbe3db() == CssTokenType.IdentToken)
            {
                var comparisonType = StringComparison.OrdinalIgnoreCase;
                var identifier = (IdentifierNode)token.GetPreservedToken();
                var valueStr = identifier.GetName();
                ClipPath clipPath = null;

                if (string.Equals(StringTable.Lookup(678501645), valueStr, comparisonType))
                {
                    clipPath = ClipPath.None;
                }
                else if (string.Equals(StringTable.Lookup(678468093), valueStr, comparisonType))
                {
                    clipPath = ClipPath.Inset;
                }
                else if (string.Equals(StringTable.Lookup(678468047), valueStr, comparisonType))
                {
                    clipPath = ClipPath.Circle;
                }
                else if (string.Equals(StringTable.Lookup(678467897), valueStr, comparisonType))
                {
                    clipPath = ClipPath.Ellipse;
                }

                if (clipPath != null)
                {
                    return CompleteValue(state, token, clipPath, operationContext);
                }

                var geometryBox = ParseGeometryBox(identifier);
                if (!geometryBox.HasValue)
                {
                    operationContext.Add(new FileLocation(identifier.GetTarget(), string.Format(StringTable.Lookup(678525590), valueStr)));
                    return null;
                }

                state.ConsumeWhitespace();

                if (state.IsAtEnd())
                {
                    return ClipPath.lzu(geometryBox.Value);
                }

                var potentialShape = state.Read();
                if (potentialShape.GetValueType() == ComponentValueType.PreservedToken && potentialShape.GetPreservedToken().__ne21344cafc12eb069cfbe3db() == CssTokenType.SemicolonToken)
                {
                    state.Rewind(1);
                    return ClipPath.lzu(geometryBox.Value);
                }

                if (potentialShape.GetValueType() == ComponentValueType.FunctionBlock)
                {
                    var shape = ParseShapeFunction(potentialShape.GetFunctionBlock(), operationContext);
                    if (shape == null)
                        return null;

                    clipPath = ClipPath.ftl(geometryBox.Value, shape);
                    return CompleteValue(state, potentialShape, clipPath, operationContext);
                }

                operationContext.Add(new FileLocation(potentialShape.GetTarget(), string.Format(StringTable.Lookup(678525459), geometryBox.Value, potentialShape.GetValueType(), potentialShape.ToString())));
                return null;
            }
            operationContext.Add(new FileLocation(token.GetTarget(), string.Format(StringTable.Lookup(678525413), token.GetPreservedToken().__ne21344cafc12eb069cfbe3db(), token.GetPreservedToken().ToString())));
            return null;
        }
        if (token.GetValueType() == ComponentValueType.FunctionBlock)
        {
            var shape = ParseShapeFunction(token.GetFunctionBlock(), operationContext);
            if (shape == null)
            {
                return null;
            }
            state.ConsumeWhitespace();
            if (state.IsAtEnd())
            {
                return ClipPath.lzy(shape);
            }
            var nextToken = state.Read();
            if (nextToken.GetValueType() == ComponentValueType.PreservedToken && nextToken.GetPreservedToken().__ne21344cafc12eb069cfbe3db() == CssTokenType.SemicolonToken)
            {
                state.Rewind(1);
                return ClipPath.lzy(shape);
            }
            if (nextToken.GetValueType() != ComponentValueType.PreservedToken)
            {
                operationContext.Add(new FileLocation(nextToken.GetTarget(), string.Format(StringTable.Lookup(678525208), shape.ToString(), nextToken.GetValueType(), nextToken.ToString())));
                return null;
            }
            if (nextToken.GetPreservedToken().__ne21344cafc12eb069cfbe3db() != CssTokenType.IdentToken)
            {
                operationContext.Add(new FileLocation(nextToken.GetPreservedToken().GetTarget(), string.Format(StringTable.Lookup(678525174), shape.ToString(), nextToken.GetPreservedToken().__ne21344cafc12eb069cfbe3db(), nextToken.GetPreservedToken().ToString())));
                return null;
            }
            var identifier = (IdentifierNode)nextToken.GetPreservedToken();
            var geometryBox = ParseGeometryBox(identifier);
            if (!geometryBox.HasValue)
            {
                operationContext.Add(new FileLocation(identifier.GetTarget(), string.Format(StringTable.Lookup(678526885), shape.ToString(), identifier.GetName())));
                return null;
            }
            var clipPath = ClipPath.ftl(geometryBox.Value, shape);
            return CompleteValue(state, nextToken, clipPath, operationContext);
        }
        operationContext.Add(new FileLocation(token.GetTarget(), string.Format(StringTable.Lookup(678526734), token.GetValueType(), token.ToString())));
        return null;
    }

    private static ClipPath.GeometryBox? ParseGeometryBox(IdentifierNode identifier)
    {
        if (identifier == null)
        {
            throw new ArgumentNullException(StringTable.Lookup(678526633));
        }
        var comparisonType = StringComparison.OrdinalIgnoreCase;
        var data = identifier.GetName();
        if (string.Equals(StringTable.Lookup(678526630), data, comparisonType))
        {
            return ClipPath.GeometryBox.MarginBox;
        }
        if (string.Equals(StringTable.Lookup(678526645), data, comparisonType))
        {
            return ClipPath.GeometryBox.BorderBox;
        }
        if (string.Equals(StringTable.Lookup(678526596), data, comparisonType))
        {
            return ClipPath.GeometryBox.PaddingBox;
        }
        if (string.Equals(StringTable.Lookup(678526698), data, comparisonType))
        {
            return ClipPath.GeometryBox.ContentBox;
        }
        if (string.Equals(StringTable.Lookup(678526712), data, comparisonType))
        {
            return ClipPath.GeometryBox.FillBox;
        }
        if (string.Equals(StringTable.Lookup(678526665), data, comparisonType))
        {
            return ClipPath.GeometryBox.StrokeBox;
        }
        if (string.Equals(StringTable.Lookup(678526680), data, comparisonType))
        {
            return ClipPath.GeometryBox.ViewBox;
        }
        return null;
    }

    private static IRecord ParseShapeFunction(ParenthesizedArguments function, RuleCollection context)
    {
        var comparisonType = StringComparison.OrdinalIgnoreCase;
        var functionName = function.GetOwner().GetName();
        if (EnumerableExtensions.IsEmptySequence(function.GetArguments()))
        {
            context.Add(new FileLocation(function.GetTarget(), string.Format(StringTable.Lookup(678526505), functionName)));
            return null;
        }
        if (string.Equals(StringTable.Lookup(678519541), functionName, comparisonType))
        {
            return null;
        }
        if (string.Equals(StringTable.Lookup(678481196), functionName, comparisonType))
        {
            return null;
        }
        if (string.Equals(StringTable.Lookup(678481215), functionName, comparisonType))
        {
            return null;
        }
        if (string.Equals(StringTable.Lookup(678526495), functionName, comparisonType))
        {
            return ParsePolygon(function.GetArguments(), context);
        }
        if (string.Equals(StringTable.Lookup(678526569), functionName, comparisonType))
        {
            return null;
        }
        context.Add(new FileLocation(function.GetTarget(), string.Format(StringTable.Lookup(678526566), functionName)));
        return null;
    }

    private static ClipPath CompleteValue(CssTokenStream state, ComponentValueItem componentValue, ClipPath clipPath, RuleCollection context)
    {
        state.ConsumeWhitespace();
        if (state.IsAtEnd())
        {
            return clipPath;
        }
        var potentialEnd = state.Read();
        if (potentialEnd.GetValueType() == ComponentValueType.PreservedToken && potentialEnd.GetPreservedToken().__ne21344cafc12eb069cfbe3db() == CssTokenType.SemicolonToken)
        {
            state.Rewind(1);
            return clipPath;
        }
        context.Add(new FileLocation(potentialEnd.GetTarget(), string.Format(StringTable.Lookup(678526367), componentValue.GetValueType(), componentValue.ToString(), potentialEnd.GetValueType(), potentialEnd.ToString())));
        return null;
    }

    private static FillRuleGroup ParsePolygon(List<ComponentValueItem> values, RuleCollection context)
    {
        var state = new CssTokenStream(values);
        state.ConsumeWhitespace();
        if (state.IsAtEnd())
        {
            context.Add(new FileLocation(state.GetTarget(), StringTable.Lookup(678526318)));
            return null;
        }
        var token = state.Read();
        if (token.GetValueType() != ComponentValueType.PreservedToken)
        {
            context.Add(new FileLocation(token.GetTarget(), string.Format(StringTable.Lookup(678526128), token.GetValueType(), token.ToString())));
            return null;
        }
        FillRule fillRule = FillRule.NonZero;
        if (token.GetPreservedToken().__ne21344cafc12eb069cfbe3db() == CssTokenType.IdentToken)
        {
            var data = ((IdentifierNode)token.GetPreservedToken()).GetName();
            if (string.Equals(StringTable.Lookup(678525985), data, StringComparison.OrdinalIgnoreCase))
            {
                fillRule = FillRule.NonZero;
            }
            else if (string.Equals(StringTable.Lookup(678526003), data, StringComparison.OrdinalIgnoreCase))
            {
                fillRule = FillRule.EvenOdd;
            }
            else
            {
                context.Add(new FileLocation(token.GetPreservedToken().GetTarget(), string.Format(StringTable.Lookup(678525965), data)));
                return null;
            }
            state.ConsumeWhitespace();
            if (state.IsAtEnd())
            {
                context.Add(new FileLocation(state.GetTarget(), string.Format(StringTable.Lookup(678523785), fillRule)));
                return null;
            }
            var comma = state.Read();
            if (comma.GetValueType() != ComponentValueType.PreservedToken || comma.GetPreservedToken().__ne21344cafc12eb069cfbe3db() != CssTokenType.CommaToken)
            {
                context.Add(new FileLocation(comma.GetTarget(), string.Format(StringTable.Lookup(678523674), fillRule, comma.GetValueType(), comma.ToString())));
                return null;
            }
            state.ConsumeWhitespace();
            if (state.IsAtEnd())
            {
                context.Add(new FileLocation(state.GetTarget(), string.Format(StringTable.Lookup(678523523), fillRule)));
                return null;
            }
        }
        else if (token.GetPreservedToken().__ne21344cafc12eb069cfbe3db() == CssTokenType.NumberToken || token.GetPreservedToken().__ne21344cafc12eb069cfbe3db() == CssTokenType.PercentageToken || token.GetPreservedToken().__ne21344cafc12eb069cfbe3db() == CssTokenType.DimensionToken)
        {
            state.Rewind(1);
        }
        else
        {
            context.Add(new FileLocation(token.GetPreservedToken().GetTarget(), string.Format(StringTable.Lookup(678523400), token.GetPreservedToken().__ne21344cafc12eb069cfbe3db(), token.GetPreservedToken().ToString())));
            return null;
        }
        List<ValuePair2> components = new List<ValuePair2>();
        int counter = 1;
        FillRuleGroup result;
        while (!state.IsAtEnd())
        {
            CssLength2 valueX;
            if (!TryParseCoordinate(state, 'X', counter, out valueX, context))
            {
                return null;
            }
            state.ConsumeWhitespace();
            if (state.IsAtEnd())
            {
                context.Add(new FileLocation(state.GetTarget(), string.Format(StringTable.Lookup(678523380), valueX.ToString(), counter)));
                return null;
            }
            CssLength2 valueY;
            if (!TryParseCoordinate(state, 'Y', counter, out valueY, context))
            {
                return null;
            }
            var point = ValuePair2.Create(valueX, valueY);
            components.Add(point);
            state.ConsumeWhitespace();
            if (state.IsAtEnd())
            {
                break;
            }
            var separator = state.Read();
            if (separator.GetValueType() != ComponentValueType.PreservedToken || separator.GetPreservedToken().__ne21344cafc12eb069cfbe3db() != CssTokenType.CommaToken)
            {
                context.Add(new FileLocation(separator.GetTarget(), string.Format(StringTable.Lookup(678523230), valueX.ToString(), valueY.ToString(), counter, separator.GetValueType(), separator.ToString())));
                return null;
            }
            state.ConsumeWhitespace();
            if (state.IsAtEnd())
            {
                context.Add(new FileLocation(state.GetTarget(), string.Format(StringTable.Lookup(678522884), counter)));
                return null;
            }
            counter++;
        }
        result = new FillRuleGroup(fillRule, components[0]);
        for (int i = 1; i < components.Count; i++)
        {
            result.GetShapes().__naccd5bd631d725d411baacba(components[i]);
        }
        return result;
    }

    private static bool TryParseCoordinate(CssTokenStream state, char axis, int position, out CssLength2 extent, RuleCollection context)
    {
        extent = CssLength2.Zero;
        var token = state.Read();
        if (token.GetValueType() != ComponentValueType.PreservedToken)
        {
            context.Add(new FileLocation(token.GetTarget(), string.Format(StringTable.Lookup(678524836), axis, position, token.GetValueType(), token.ToString())));
            return false;
        }
        if (token.GetPreservedToken().__ne21344cafc12eb069cfbe3db() == CssTokenType.DimensionToken)
        {
            var dimensionToken = (NamedDimensionToken)token.GetPreservedToken();
            var unit = CssLength2.dsz(dimensionToken.GetDimensionName());

            if (unit == CssLength2.Unit.Unknown)
            {
                context.Add(new FileLocation(dimensionToken.GetTarget(), string.Format(StringTable.Lookup(678524706), axis, position, dimensionToken.GetOwner().ToString(), dimensionToken.GetDimensionName())));
                return false;
            }

            extent = CssLength2.dsz(dimensionToken.GetOwner(), unit);
        }
        else if (token.GetPreservedToken().__ne21344cafc12eb069cfbe3db() == CssTokenType.PercentageToken)
        {
            var percentageToken = (PercentageTokenNode)token.GetPreservedToken();
            extent = CssLength2.dsz(percentageToken.GetOwner(), CssLength2.Unit.Percent);
        }
        else if (token.GetPreservedToken().__ne21344cafc12eb069cfbe3db() == CssTokenType.NumberToken)
        {
            var numberToken = (NumberToken)token.GetPreservedToken();
            if (!numberToken.GetOwner().leu())
            {
                context.Add(new FileLocation(numberToken.GetTarget(), string.Format(StringTable.Lookup(678524606), axis, position, numberToken.GetOwner().ToString())));
                return false;
            }
            extent = CssLength2.Zero;
        }
        else
        {
            context.Add(new FileLocation(token.GetPreservedToken().GetTarget(), string.Format(StringTable.Lookup(678524425), position, token.GetPreservedToken().__ne21344cafc12eb069cfbe3db(), token.GetPreservedToken().ToString())));
            return false;
        }
        return true;
    }
}

#endregion
#region Others
internal static class DocumentLoader5
{
    private static readonly object licenseHook;

    static DocumentLoader5()
    {
        long[] expectedDefaults = new long[] { 0L, 0L, 0L };
        var parameterTypes = new Type[] { typeof(long), typeof(long), typeof(long) };
        Type[] types;
        try
        {
            types = typeof(Document).Assembly.GetTypes();
        }
        catch (ReflectionTypeLoadException exception)
        {
            types = exception.Types;
        }
        foreach (var type in types)
        {
            if (type == null || !type.IsValueType || type.IsEnum || type.IsPublic)
            {
                continue;
            }
            var constructor = type.GetConstructor(BindingFlags.Instance | BindingFlags.NonPublic, null, parameterTypes, null);
            if (constructor == null)
            {
                continue;
            }
            var parameters = constructor.GetParameters();
            if (parameters.Length != parameterTypes.Length)
            {
                continue;
            }
            bool matches = true;
            for (int i = 0; i < parameters.Length; i++)
            {
                if (!object.Equals(parameters[i].RawDefaultValue, expectedDefaults[i]))
                {
                    matches = false;
                }
            }
            if (matches)
            {
                licenseHook = Array.CreateInstance(type, 1).GetValue(0);
                break;
            }
        }
        if (licenseHook == null)
        {
            throw new InvalidOperationException();
        }
    }

    public static Document LoadDocument(Stream stream, LoadOptions loadOptions, bool flag, string key)
    {
        byte[] encodedKey = EncodeKey(key);
        var arguments = new object[] { loadOptions, flag, encodedKey };
        licenseHook.Equals(arguments);
        return new Document(stream, loadOptions);
    }

    public static Document CreateDocument(bool flag, string key)
    {
        byte[] encodedKey = EncodeKey(key);
        var document = new Document();
        var arguments = new object[] { document, flag, encodedKey };
        licenseHook.Equals(arguments);
        return document;
    }

    private static byte[] EncodeKey(string key)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(key);
        for (int i = 0; i < bytes.Length; i++)
        {
            bytes[i] = (byte)(bytes[i] ^ 75);
        }
        return bytes;
    }
}

#endregion
#region Others
[MarkerAttribute2]
internal sealed class MarkerAttribute2 : System.Attribute
{
    public MarkerAttribute2()
    {
    }
}

#endregion
