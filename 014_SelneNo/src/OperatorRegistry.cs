/*
 * Builds a name-keyed table of script operators from a fixed series of operator-set types, then
 * initialises each set with the interpreter context. CreateOperatorMap creates each set type
 * through the generic BindOperator and records the instance in operatorSets. A PropertyMaps
 * builder then gives that instance's name-to-callback dictionary. The static BindOperator files
 * each callback under its name in an OverloadSet, so several sets can contribute implementations
 * of one name. The constructor must create operatorSets before building the map, because binding
 * appends to it, and it calls Construct on each set only afterwards.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

[JsonObject(MemberSerialization.OptIn)]
internal sealed class OperatorRegistry
{
    /// <summary>
    /// The operator sets.
    /// </summary>
    [JsonProperty]
    private List<OperationBase> operatorSets;
    private PropertyDictionary operatorMap;

    [JsonConstructor]
    public OperatorRegistry(PostScriptContext context)
    {
        this.operatorSets = new List<OperationBase>();
        // Must run after operatorSets exists, since each bind appends to it, and before
        // ConstructOperatorSets, which needs the list filled.
        this.OperatorMap = this.CreateOperatorMap();
        this.ConstructOperatorSets(context);
    }

    [JsonProperty]
    public PropertyDictionary OperatorMap
    {
        get
        {
            return this.operatorMap;
        }

        private set
        {
            this.operatorMap = value;
        }
    }

    private void ConstructOperatorSets(PostScriptContext context)
    {
        // A null context is caught only here, after the whole map and all sets have been created.
        if (context == null)
        {
            throw new ArgumentNullException(nameof(context));
        }

        CollectionHelpers.ForEachItem<OperationBase>(this.operatorSets, x => x.Construct(context));
    }

    private static void BindOperator(PropertyDictionary operatorMap,
        OperationBase operatorSet,
        string tagName,
        FrameCallback getMethods)
    {
        object operatorContainer;
        // The first bind of a name creates its OverloadSet. Later binds of the same name, from
        // this set or another, add more implementations to it. The stored value is cast to
        // OverloadSet, so the map holds only those under these names.
        if (!operatorMap.TryGetValue(tagName, out operatorContainer))
        {
            operatorContainer = new OverloadSet(tagName);
            operatorMap.Add(tagName, operatorContainer);
        }

        ((OverloadSet)operatorContainer).AddImplementation(new OperatorRule(tagName, operatorSet, getMethods));
    }

    /// <summary>
    /// Creates the operator map.
    /// </summary>
    /// <returns>The operator map.</returns>
    private PropertyDictionary CreateOperatorMap()
    {
        // Set types are bound in this order, which fixes the order of operatorSets and the order
        // in which implementations join each OverloadSet.
        var operatorMap = new PropertyDictionary();

        BindOperator<StackOperations2>
            (operatorMap, PropertyMaps.BuildPropertyMap1);
        BindOperator<ItemCommands>
            (operatorMap, PropertyMaps.BuildPropertyMap2);
        BindOperator<StackOperatorBase>
            (operatorMap, PropertyMaps.BuildPropertyMap3);
        BindOperator<StackMachine>
            (operatorMap, PropertyMaps.BuildPropertyMap4);
        BindOperator<GraphicsOperatorSet>
            (operatorMap, PropertyMaps.BuildPropertyMap5);
        BindOperator<SourceModelF>
            (operatorMap, PropertyMaps.BuildPropertyMap6);
        BindOperator<GraphicsPathWriter>
            (operatorMap, PropertyMaps.BuildPropertyMap7);
        BindOperator<TokenStackOperations>
            (operatorMap, PropertyMaps.BuildPropertyMap8);
        BindOperator<FontStackOperator>
            (operatorMap, PropertyMaps.BuildPropertyMap9);
        BindOperator<SourceModelJ>
            (operatorMap, PropertyMaps.BuildPropertyMap10);
        BindOperator<SourceModelK>
            (operatorMap, PropertyMaps.BuildPropertyMap11);
        BindOperator<StackOperators>
            (operatorMap, PropertyMaps.BuildPropertyMap12);
        BindOperator<StackOperations3>
            (operatorMap, PropertyMaps.BuildPropertyMap13);
        BindOperator<TableOpcodes>
            (operatorMap, PropertyMaps.BuildPropertyMap14);
        BindOperator<StackOperations>
            (operatorMap, PropertyMaps.BuildPropertyMap15);
        BindOperator<SourceModelP>
            (operatorMap, PropertyMaps.BuildPropertyMap16);
        BindOperator<ScriptStack>
            (operatorMap, PropertyMaps.BuildPropertyMap17);
        BindOperator<SeededRandomCalculator>
            (operatorMap, PropertyMaps.BuildPropertyMap18);
        BindOperator<SourceModelS>
            (operatorMap, PropertyMaps.BuildPropertyMap19);
        BindOperator<SourceModelT>
            (operatorMap, PropertyMaps.BuildPropertyMap20);
        BindOperator<ScriptStackOperations>
            (operatorMap, PropertyMaps.BuildPropertyMap21);
        BindOperator<TransformCommandHandler>
            (operatorMap, PropertyMaps.BuildPropertyMap22);

        return operatorMap;
    }

    private void BindOperator<T>(PropertyDictionary operatorMap,
        ItemPredicate<T, Dictionary<string, FrameCallback>> getMethods) where T : OperationBase
    {
        // Activator.CreateInstance<T> needs a public parameterless constructor on T and throws at
        // runtime without one.
        T operatorSet = Activator.CreateInstance<T>();
        this.operatorSets.Add(operatorSet);

        // The PropertyMaps builder receives the new instance and returns its name-to-callback
        // pairs; each pair becomes one OperatorRule tied to this instance.
        foreach (var kvp in getMethods(operatorSet))
        {
            BindOperator(operatorMap, operatorSet, kvp.Key, kvp.Value);
        }
    }
}
