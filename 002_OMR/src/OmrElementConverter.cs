/*
 * Teaches Newtonsoft.Json how to rebuild OmrElement subclasses from JSON. ReadJson loads the
 * object, CreateElement picks a concrete instance, and the serializer then fills that instance's
 * properties. Which class is chosen depends first on the requested type and then on the object's
 * type-name property. Plugins get the first chance to claim that name, and the built-in names are
 * matched after that. Writing goes through a plain JObject conversion of the value.
 */
using Aspose.OMR.Api.Plugins;
using Aspose.OMR.OMRFile;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;

internal sealed class OmrElementConverter : JsonConverter
{
    /// <summary>
    /// Plugin list supplied at construction; it may be null or empty, in which case only built-in
    /// names are recognised.
    /// </summary>
    private List<PluginContent> plugins;
    internal OmrElementConverter(List<PluginContent> plugins) { this.plugins = plugins; }
    private static Type answerSheetType = typeof(AnswerSheet2);
    private static Type questionType = typeof(Question3);
    /// <summary>
    /// Claims OmrElement and every type derived from it, so nested element properties and lists
    /// also pass through this converter.
    /// </summary>
    public override bool CanConvert(Type objectType) { return typeof(OmrElement).IsAssignableFrom(objectType); }
    public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
    {
        JToken token = JToken.Load(reader);
        // Anything other than a JSON object, such as null or an array, produces a null element
        // rather than an error.
        if (token.Type != JTokenType.Object || !(token is JObject)) { return null; }
        JObject jsonObject = token as JObject;
        // Only the instance choice is made here; Populate then copies the object's properties onto
        // it through the serializer.
        OmrElement element = CreateElement(jsonObject, objectType); serializer.Populate(jsonObject.CreateReader(), element);
        return element;
    }
    private OmrElement CreateElement(JObject jsonObject, Type objectType)
    {
        // When the target type is Question3 or AnswerSheet2 itself, that type is created without
        // consulting the type-name property.
        if (objectType.Equals(questionType))
        { return new Question3(); }
        else if (objectType.Equals(answerSheetType))
        { return new AnswerSheet2(); }
        string typeName = jsonObject[StringResolver.Lookup(-1098458060)].Value<string>();
        // Plugins are tried before the built-in names, so a plugin can take over any of them.
        if (TryCreateFromPlugins(typeName, out OmrElement pluginElement))
        { return pluginElement; }
        // Several names map to the same class, such as two each for BubbleSheetElement,
        // BarcodeElementModel, ReferenceOmrElement and BubbleField, and three for Question3, so
        // all of these aliases read back into one model.
        if (typeName == StringResolver.Lookup(-1098472198)) { return new BubbleGroup(); }
        if (typeName == StringResolver.Lookup(-1098472229)) { return new BubbleSheetElement(); }
        if (typeName == StringResolver.Lookup(-1098470492)) { return new BubbleSheetElement(); }
        if (typeName == StringResolver.Lookup(-1098472217)) { return new BarcodeElementModel(); }
        if (typeName == StringResolver.Lookup(-1098470429)) { return new BarcodeElementModel(); }
        if (typeName == StringResolver.Lookup(-1098470796)) { return new ElementGroup(); }
        if (typeName == StringResolver.Lookup(-1098470791)) { return new ReferenceOmrElement(); }
        if (typeName == StringResolver.Lookup(-1098470811)) { return new QuestionSheet(); }
        if (typeName == StringResolver.Lookup(-1098470879)) { return new BubbleField(); }
        if (typeName == StringResolver.Lookup(-1098470861)) { return new Question3(); }
        if (typeName == StringResolver.Lookup(-1098470898)) { return new TargetValueEntry(); }
        if (typeName == StringResolver.Lookup(-1098472203)) { return new BubbleField(); }
        if (typeName == StringResolver.Lookup(-1098470459)) { return new BubbleSection(); }
        if (typeName == StringResolver.Lookup(-1098470441)) { return new Question3(); }
        if (typeName == StringResolver.Lookup(-1098472246)) { return new BubbleFieldElement(); }
        if (typeName == StringResolver.Lookup(-1098470505)) { return new AnswerSheet2(); }
        if (typeName == StringResolver.Lookup(-1098456875)) { return new ReferenceOmrElement(); }
        // A type name that neither a plugin nor the list above recognises stops deserialization
        // with NotImplementedException.
        throw new NotImplementedException();
    }
    public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
    {
        // JObject.FromObject uses a default serializer rather than the one passed in, so
        // converters and settings registered on that serializer do not apply here.
        JObject jsonObject = JObject.FromObject(value);
        jsonObject.WriteTo(writer);
    }
    /// <summary>
    /// Asks each plugin in list order and stops at the first that recognises the name, so an
    /// earlier plugin takes precedence.
    /// </summary>
    private bool TryCreateFromPlugins(string typeName, out OmrElement element)
    {
        element = null;
        if (plugins == null || plugins.Count == 0)
        { return false; }
        foreach (PluginContent plugin in plugins)
        {
            if (plugin.TryGetOmr(typeName, out element))
            { return true; }
        }
        return false;
    }
}
