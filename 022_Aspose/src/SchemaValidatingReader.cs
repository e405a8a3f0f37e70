/*
 * Wraps another JsonReader and checks the tokens it yields against a schema model, while passing
 * the inner reader's token type, value, depth and path through unchanged. Read and every ReadAs
 * method first advance the inner reader, then validate the token it now holds, so validation sees
 * exactly the token the caller is about to get. Nested objects and arrays are tracked as a stack
 * of SchemaScope entries, with the top one cached in _currentScope, and CurrentMemberSchemas works
 * out from that top scope which schema nodes govern the next value. Each failure goes through
 * RaiseError to the registered handlers, or is thrown when no handler is registered. The schema
 * can only be set through SetResolver, before the first token is read.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Threading;
using JsonReaderException = Newtonsoft.Json.JsonReaderException;
using JsonSchemaType = Newtonsoft.Json.Schema.JsonSchemaType;
using JsonToken = Newtonsoft.Json.JsonToken;

/// <summary>
/// Reader that validates the tokens of an inner reader against a schema.
/// </summary>
internal sealed partial class SchemaValidatingReader : JsonReader, ErrorContext
{
    /// <summary>
    /// Returned whenever no schema applies. This one instance is shared by every reader, so it must
    /// be treated as read-only, or an added entry would appear for all of them.
    /// </summary>
    private static readonly IList<SchemaNode> EmptySchemaList = new List<SchemaNode>();

    /// <summary>
    /// The wrapped reader; the token properties below all read their values from it.
    /// </summary>
    private readonly JsonReader _reader;
    /// <summary>
    /// One scope per open container. Push and Pop keep _currentScope equal to the top of this
    /// stack, or null at the root.
    /// </summary>
    private readonly Stack<SchemaScope> _stack;
    private SchemaDefinition _schema;
    /// <summary>
    /// Root schema node. At the root, CurrentMemberSchemas wraps it in a one-element list, and
    /// SetResolver resets it to null.
    /// </summary>
    private SchemaNode _model;
    private SchemaScope _currentScope;
    /// <summary>
    /// Multicast delegate of error handlers, changed only by the compare-and-swap loops below;
    /// while it is null, validation errors are thrown.
    /// </summary>
    private SchemaValidationCallback _validationHandler;

    /// <summary>
    /// The scope stack starts empty, so _currentScope is null and the first token is matched
    /// against _model.
    /// </summary>
    public SchemaValidatingReader(JsonReader reader)
    {
        ArgumentCheck.NotNull(reader, StringTable.DecodeString(2109242795));
        _reader = reader;
        _stack = new Stack<SchemaScope>();
    }

    /// <summary>
    /// Lock-free subscribe: combine the handler with the last delegate seen and install the result
    /// only if the field still holds that delegate. If another thread changed it in between,
    /// CompareExchange returns the newer value and the loop retries with it. Combining with null
    /// yields the handler itself.
    /// </summary>
    public void AddErrorHandler(SchemaValidationCallback handler)
    {
        SchemaValidationCallback current = _validationHandler;
        SchemaValidationCallback previous;
        do
        {
            previous = current;
            var combined = (SchemaValidationCallback)Delegate.Combine(previous, handler);
            current = Interlocked.CompareExchange(ref _validationHandler, combined, previous);
        }
        while (current != previous);
    }

    /// <summary>
    /// Uses the same compare-and-swap loop as AddErrorHandler. Delegate.Remove returns the delegate
    /// unchanged when the handler isn't subscribed, and removing the last handler stores null,
    /// after which errors are thrown again.
    /// </summary>
    public void RemoveErrorHandler(SchemaValidationCallback handler)
    {
        SchemaValidationCallback current = _validationHandler;
        SchemaValidationCallback previous;
        do
        {
            previous = current;
            var reduced = (SchemaValidationCallback)Delegate.Remove(previous, handler);
            current = Interlocked.CompareExchange(ref _validationHandler, reduced, previous);
        }
        while (current != previous);
    }

    public override object Value => _reader.Value;

    public override int Depth => _reader.Depth;

    public override string Path => _reader.Path;

    public override char QuoteChar
    {
        get => _reader.QuoteChar;
        // Assignments are discarded, so QuoteChar always reflects the inner reader.
        protected internal set { }
    }

    public override JsonToken TokenType => _reader.TokenType;

    public override Type ValueType => _reader.ValueType;

    public SchemaDefinition Resolver => _schema;

    public JsonReader InnerReader => _reader;

    /// <summary>
    /// Only allowed while TokenType is still None, that is, before the first token; after that it
    /// throws InvalidOperationException.
    /// </summary>
    public void SetResolver(SchemaDefinition value)
    {
        if (TokenType != JsonToken.None)
        {
            throw new InvalidOperationException(StringTable.DecodeString(2109234513));
        }

        _schema = value;
        // Until _model is assigned again, the root value is checked against a single null schema,
        // which every Validate method treats as a pass.
        _model = null;
    }

    /// <summary>
    /// The inner reader is closed only when CloseInput is set, so a caller can keep using an inner
    /// reader it owns.
    /// </summary>
    public override void Close()
    {
        base.Close();
        if (CloseInput)
        {
            _reader?.Close();
        }
    }

    /// <summary>
    /// The inner reader parses and advances first, then the token it landed on is validated before
    /// the value is returned. With a handler registered, the value is returned even if it failed;
    /// without one, the thrown exception replaces it.
    /// </summary>
    public override int? ReadAsInt32()
    {
        int? value = _reader.ReadAsInt32();
        ValidateCurrentToken();
        return value;
    }

    public override byte[] ReadAsBytes()
    {
        byte[] value = _reader.ReadAsBytes();
        ValidateCurrentToken();
        return value;
    }

    public override decimal? ReadAsDecimal()
    {
        decimal? value = _reader.ReadAsDecimal();
        ValidateCurrentToken();
        return value;
    }

    public override double? ReadAsDouble()
    {
        double? value = _reader.ReadAsDouble();
        ValidateCurrentToken();
        return value;
    }

    public override bool? ReadAsBoolean()
    {
        bool? value = _reader.ReadAsBoolean();
        ValidateCurrentToken();
        return value;
    }

    public override string ReadAsString()
    {
        string value = _reader.ReadAsString();
        ValidateCurrentToken();
        return value;
    }

    public override DateTime? ReadAsDateTime()
    {
        DateTime? value = _reader.ReadAsDateTime();
        ValidateCurrentToken();
        return value;
    }

    /// <summary>
    /// Nothing is validated at end of input. Comment tokens are passed through without validation.
    /// </summary>
    public override bool Read()
    {
        if (!_reader.Read())
        {
            return false;
        }

        if (_reader.TokenType == JsonToken.Comment)
        {
            return true;
        }

        ValidateCurrentToken();
        return true;
    }

    private void Push(SchemaScope scope)
    {
        _stack.Push(scope);
        _currentScope = scope;
    }

    /// <summary>
    /// Popping the last scope leaves _currentScope null, which CurrentMemberSchemas reads as being
    /// back at the root.
    /// </summary>
    private SchemaScope Pop()
    {
        SchemaScope scope = _stack.Pop();
        _currentScope = _stack.Count != 0 ? _stack.Peek() : null;
        return scope;
    }

    /// <summary>
    /// Dereferences _currentScope; both callers in this class reach it only after checking that it
    /// isn't null.
    /// </summary>
    private IList<SchemaNode> CurrentSchemas()
    {
        return _currentScope.Schemas;
    }

    /// <summary>
    /// Picks the schema nodes for the value about to be read, based on the enclosing container: the
    /// root model, the scope's own schemas, a property's schemas, or an array item's schemas.
    /// </summary>
    private IList<SchemaNode> CurrentMemberSchemas()
    {
        if (_currentScope == null)
        {
            return new List<SchemaNode>(new SchemaNode[] { _model });
        }

        // A scope with no schemas leaves nothing to check for anything nested inside it.
        if (_currentScope.Schemas == null || _currentScope.Schemas.Count == 0)
        {
            return EmptySchemaList;
        }

        switch (_currentScope.ContainerType)
        {
            case ValueKind4.None:
                return _currentScope.Schemas;
            case ValueKind4.Object:
                // A property value needs the name recorded by ValidatePropertyName; a value with
                // no name before it raises a reader exception, not a validation event.
                if (_currentScope.CurrentPropertyName == null)
                {
                    throw new JsonReaderException(StringTable.DecodeString(2109234604));
                }

                // One property can gather several schemas: its exact entry plus every matching
                // pattern, from each schema in scope. For the name "a1", with a property a1 and a
                // pattern "^a", both schemas apply.
                IList<SchemaNode> propertySchemas = new List<SchemaNode>();
                foreach (SchemaNode schema in CurrentSchemas())
                {
                    SchemaNode propertySchema;
                    if (schema.Properties != null &&
                        schema.Properties.TryGetValue(_currentScope.CurrentPropertyName, out propertySchema))
                    {
                        propertySchemas.Add(propertySchema);
                    }

                    if (schema.PatternProperties != null)
                    {
                        foreach (KeyValuePair<string, SchemaNode> patternProperty in schema.PatternProperties)
                        {
                            if (Regex.IsMatch(_currentScope.CurrentPropertyName, patternProperty.Key))
                            {
                                propertySchemas.Add(patternProperty.Value);
                            }
                        }
                    }

                    // Count covers the whole list, so the fallback to ItemSchema is used only
                    // while neither this schema nor any earlier one has matched the name.
                    if (propertySchemas.Count == 0 && schema.IsExtendable && schema.ItemSchema != null)
                    {
                        propertySchemas.Add(schema.ItemSchema);
                    }
                }

                return propertySchemas;
            // ArrayItemCount - 1 is the item's zero-based position once the count includes it; for
            // example, a count of 3 picks TupleItems[2]. The Count test keeps that index in range,
            // and AdditionalSchema is added alongside when additional items are allowed.
            case ValueKind4.Array:
                IList<SchemaNode> itemSchemas = new List<SchemaNode>();
                foreach (SchemaNode schema in CurrentSchemas())
                {
                    if (!schema.UniqueItems)
                    {
                        if (schema.TupleItems != null && schema.TupleItems.Count > 0)
                        {
                            itemSchemas.Add(schema.TupleItems[0]);
                        }
                    }
                    else
                    {
                        if (schema.TupleItems != null && schema.TupleItems.Count > 0 &&
                            schema.TupleItems.Count > _currentScope.ArrayItemCount - 1)
                        {
                            itemSchemas.Add(schema.TupleItems[_currentScope.ArrayItemCount - 1]);
                        }

                        if (schema.AllowsAdditional && schema.AdditionalSchema != null)
                        {
                            itemSchemas.Add(schema.AdditionalSchema);
                        }
                    }
                }

                return itemSchemas;
            // Constructor containers are not checked against any schema.
            case ValueKind4.Constructor:
                return EmptySchemaList;
            default:
                throw new ArgumentOutOfRangeException(StringTable.DecodeString(2109234657),
                    KeyComparisons.FormatWith(StringTable.DecodeString(2109234449), CultureInfo.InvariantCulture,
                        _currentScope.ContainerType));
        }
    }

    /// <summary>
    /// The line and position are appended to the message only when the inner reader tracks them.
    /// The exception always carries Path, line and position, which are 0 when there is no line
    /// info.
    /// </summary>
    private void RaiseError(string message, SchemaNode schema)
    {
        ErrorContext lineInfo = this;
        string text = lineInfo.HasLineInfo()
            ? message + KeyComparisons.FormatWith(StringTable.DecodeString(2109234486),
                CultureInfo.InvariantCulture, lineInfo.LineNumber, lineInfo.LinePosition)
            : message;
        OnValidationEvent(new JsonLocationException(text, null, Path, lineInfo.LineNumber, lineInfo.LinePosition));
    }

    /// <summary>
    /// Reads the handler once into a local, so a concurrent RemoveErrorHandler can't null it
    /// between the check and the call. With a handler, errors are reported and reading goes on;
    /// without one, the first error is thrown out of the current Read or ReadAs call.
    /// </summary>
    private void OnValidationEvent(JsonLocationException exception)
    {
        SchemaValidationCallback handler = _validationHandler;
        if (handler != null)
        {
            handler(this, new SchemaValidationEventArgs(exception));
            return;
        }

        throw exception;
    }

    /// <summary>
    /// Raises an error when the schema's NotType flags include the current token's type. Tokens
    /// with no schema type, such as property names and end tokens, are never disallowed.
    /// </summary>
    private void ValidateNotDisallowed(SchemaNode schema)
    {
        if (schema == null)
        {
            return;
        }

        JsonSchemaType? currentType = GetCurrentNodeSchemaType();
        if (currentType.HasValue && SchemaTypeHelper.HasFlag(schema.NotType, currentType.GetValueOrDefault()))
        {
            RaiseError(KeyComparisons.FormatWith(StringTable.DecodeString(2109234535), CultureInfo.InvariantCulture,
                currentType), schema);
        }
    }

    /// <summary>
    /// Maps value tokens and container-start tokens to schema types; property names, end tokens,
    /// comments and any other tokens give null.
    /// </summary>
    private JsonSchemaType? GetCurrentNodeSchemaType()
    {
        switch (_reader.TokenType)
        {
            case JsonToken.StartObject:
                return JsonSchemaType.Object;
            case JsonToken.StartArray:
                return JsonSchemaType.Array;
            case JsonToken.Integer:
                return JsonSchemaType.Integer;
            case JsonToken.Float:
                return JsonSchemaType.Float;
            case JsonToken.String:
                return JsonSchemaType.String;
            case JsonToken.Boolean:
                return JsonSchemaType.Boolean;
            case JsonToken.Null:
                return JsonSchemaType.Null;
            default:
                return null;
        }
    }

    /// <summary>
    /// Must run while the closing array's scope is still current, before it is popped, because the
    /// count is read from _currentScope. With 5 items and MaxItems 3 the first check fires; with 1
    /// item and MinItems 2 the second one does.
    /// </summary>
    private void ValidateEndArray(SchemaNode schema)
    {
        if (schema == null)
        {
            return;
        }

        int arrayItemCount = _currentScope.ArrayItemCount;

        int? maxItems = schema.MaxItems;
        if (maxItems.HasValue && arrayItemCount > maxItems.Value)
        {
            RaiseError(KeyComparisons.FormatWith(StringTable.DecodeString(2109234191), CultureInfo.InvariantCulture,
                arrayItemCount, schema.MaxItems), schema);
        }

        int? minItems = schema.MinItems;
        if (minItems.HasValue && arrayItemCount < minItems.Value)
        {
            RaiseError(KeyComparisons.FormatWith(StringTable.DecodeString(2109234244), CultureInfo.InvariantCulture,
                arrayItemCount, schema.MinItems), schema);
        }
    }

    private void ValidateNull(SchemaNode schema)
    {
        if (schema == null)
        {
            return;
        }

        // TestType has already reported the type mismatch, so returning here skips the
        // disallowed-type check for a value of the wrong type; the other Validate methods follow
        // the same order.
        if (!TestType(schema, JsonSchemaType.Null))
        {
            return;
        }

        ValidateNotDisallowed(schema);
    }

    private void ValidateBoolean(SchemaNode schema)
    {
        if (schema == null)
        {
            return;
        }

        if (!TestType(schema, JsonSchemaType.Boolean))
        {
            return;
        }

        ValidateNotDisallowed(schema);
    }

    private void ValidateString(SchemaNode schema)
    {
        if (schema == null)
        {
            return;
        }

        if (!TestType(schema, JsonSchemaType.String))
        {
            return;
        }

        ValidateNotDisallowed(schema);

        string value = _reader.Value.ToString();

        // Length counts UTF-16 code units, so "abcd" breaks MaxLength 3 and, as a separate error,
        // MinLength 5.
        int? maxLength = schema.MaxLength;
        if (maxLength.HasValue && value.Length > maxLength.Value)
        {
            RaiseError(KeyComparisons.FormatWith(StringTable.DecodeString(2109232006), CultureInfo.InvariantCulture,
                value, schema.MaxLength), schema);
        }

        int? minLength = schema.MinLength;
        if (minLength.HasValue && value.Length < minLength.Value)
        {
            RaiseError(KeyComparisons.FormatWith(StringTable.DecodeString(2109232084), CultureInfo.InvariantCulture,
                value, schema.MinLength), schema);
        }

        if (schema.EnumValues != null)
        {
            foreach (string pattern in schema.EnumValues)
            {
                if (!Regex.IsMatch(value, pattern))
                {
                    RaiseError(KeyComparisons.FormatWith(StringTable.DecodeString(2109232111),
                        CultureInfo.InvariantCulture, value, pattern), schema);
                }
            }
        }
    }

    private void ValidateInteger(SchemaNode schema)
    {
        if (schema == null)
        {
            return;
        }

        if (!TestType(schema, JsonSchemaType.Integer))
        {
            return;
        }

        ValidateNotDisallowed(schema);

        object value = _reader.Value;

        if (schema.MultipleOf.HasValue)
        {
            if (TypedValue.Compare(ValueKind4.Integer, value, schema.MultipleOf) > 0)
            {
                RaiseError(KeyComparisons.FormatWith(StringTable.DecodeString(2109231910),
                    CultureInfo.InvariantCulture, value, schema.MultipleOf), schema);
            }

            if (schema.ExclusiveMaximum && TypedValue.Compare(ValueKind4.Integer, value, schema.MultipleOf) == 0)
            {
                RaiseError(KeyComparisons.FormatWith(StringTable.DecodeString(2109231990),
                    CultureInfo.InvariantCulture, value, schema.MultipleOf), schema);
            }
        }

        if (schema.Maximum.HasValue)
        {
            if (TypedValue.Compare(ValueKind4.Integer, value, schema.Maximum) < 0)
            {
                RaiseError(KeyComparisons.FormatWith(StringTable.DecodeString(2109231779),
                    CultureInfo.InvariantCulture, value, schema.Maximum), schema);
            }

            if (schema.ExclusiveMinimum && TypedValue.Compare(ValueKind4.Integer, value, schema.Maximum) == 0)
            {
                RaiseError(KeyComparisons.FormatWith(StringTable.DecodeString(2109231860),
                    CultureInfo.InvariantCulture, value, schema.Maximum), schema);
            }
        }

        if (schema.Minimum.HasValue)
        {
            long integer = Convert.ToInt64(value, CultureInfo.InvariantCulture);
            if (!IsZero(integer % schema.Minimum.GetValueOrDefault()))
            {
                RaiseError(KeyComparisons.FormatWith(StringTable.DecodeString(2109231649),
                    CultureInfo.InvariantCulture, ObjectFormatter.ToJson(value), schema.Minimum), schema);
            }
        }
    }

    /// <summary>
    /// Counts the item toward the enclosing array's ArrayItemCount, which ValidateEndArray and
    /// CurrentMemberSchemas read; the root and non-array scopes are left unchanged.
    /// </summary>
    private void ValidateArrayItem()
    {
        if (_currentScope != null && _currentScope.ContainerType == ValueKind4.Array)
        {
            SchemaScope scope = _currentScope;
            int count = scope.ArrayItemCount;
            scope.ArrayItemCount = count + 1;

            foreach (SchemaNode schema in CurrentSchemas())
            {
                // For schemas flagged UniqueItems that don't allow additional items, an item past
                // the tuple entries is reported. With 2 entries the third item (count 3, index 2)
                // fails, and a null TupleItems rejects every item.
                if (schema != null && schema.UniqueItems && !schema.AllowsAdditional)
                {
                    if (schema.TupleItems == null || _currentScope.ArrayItemCount - 1 >= schema.TupleItems.Count)
                    {
                        RaiseError(KeyComparisons.FormatWith(StringTable.DecodeString(2109231735),
                            CultureInfo.InvariantCulture, _currentScope.ArrayItemCount), schema);
                    }
                }
            }
        }
    }

    private void ValidateFloat(SchemaNode schema)
    {
        if (schema == null)
        {
            return;
        }

        if (!TestType(schema, JsonSchemaType.Float))
        {
            return;
        }

        ValidateNotDisallowed(schema);

        // Converted with the invariant culture, so the result does not depend on the thread's
        // culture.
        double value = Convert.ToDouble(_reader.Value, CultureInfo.InvariantCulture);

        double? limit = schema.MultipleOf;
        if (limit.HasValue)
        {
            if (value > limit.Value)
            {
                RaiseError(KeyComparisons.FormatWith(StringTable.DecodeString(2109231528),
                    CultureInfo.InvariantCulture, ObjectFormatter.ToJson(value), schema.MultipleOf), schema);
            }

            if (schema.ExclusiveMaximum && value == limit.Value)
            {
                RaiseError(KeyComparisons.FormatWith(StringTable.DecodeString(2109231610),
                    CultureInfo.InvariantCulture, ObjectFormatter.ToJson(value), schema.MultipleOf), schema);
            }
        }

        limit = schema.Maximum;
        if (limit.HasValue)
        {
            if (value < limit.Value)
            {
                RaiseError(KeyComparisons.FormatWith(StringTable.DecodeString(2109231393),
                    CultureInfo.InvariantCulture, ObjectFormatter.ToJson(value), schema.Maximum), schema);
            }

            if (schema.ExclusiveMinimum && value == limit.Value)
            {
                RaiseError(KeyComparisons.FormatWith(StringTable.DecodeString(2109231476),
                    CultureInfo.InvariantCulture, ObjectFormatter.ToJson(value), schema.Maximum), schema);
            }
        }

        limit = schema.Minimum;
        if (limit.HasValue)
        {
            if (!IsZero(Remainder(value, limit.Value)))
            {
                RaiseError(KeyComparisons.FormatWith(StringTable.DecodeString(2109231267),
                    CultureInfo.InvariantCulture, ObjectFormatter.ToJson(value), schema.Minimum), schema);
            }
        }
    }

    /// <summary>
    /// Floor-based remainder whose sign follows the divisor, unlike C#'s % operator: Remainder(-7,
    /// 3) = -7 - (-3 × 3) = 2, while -7 % 3 is -1.
    /// </summary>
    private static double Remainder(double dividend, double divisor)
    {
        return dividend - Math.Floor(dividend / divisor) * divisor;
    }

    /// <summary>
    /// Uses an absolute tolerance, the same at every magnitude, so a result that differs from zero
    /// only by floating-point rounding still counts as zero.
    /// </summary>
    private static bool IsZero(double value)
    {
        return Math.Abs(value) < 4.440892098500626e-15;
    }

    /// <summary>
    /// Marks the name as seen if it is a required property, reports it when the schema isn't
    /// extendable and neither lists nor pattern-matches it, and records it so CurrentMemberSchemas
    /// can choose the schemas for the value that follows. Expects an object scope to be current.
    /// </summary>
    private void ValidatePropertyName(SchemaNode schema)
    {
        if (schema == null)
        {
            return;
        }

        string propertyName = Convert.ToString(_reader.Value, CultureInfo.InvariantCulture);

        if (_currentScope.RequiredProperties.ContainsKey(propertyName))
        {
            // Only names already in the dictionary are marked; other names are never added, so its
            // keys stay exactly the required set.
            _currentScope.RequiredProperties[propertyName] = true;
        }

        if (!schema.IsExtendable && !IsPropertyDefined(schema, propertyName))
        {
            RaiseError(KeyComparisons.FormatWith(StringTable.DecodeString(2109231347), CultureInfo.InvariantCulture,
                propertyName), schema);
        }

        // The name is recorded even after an error, so the value that follows is still validated
        // against whatever schemas match it.
        _currentScope.CurrentPropertyName = propertyName;
    }

    /// <summary>
    /// Exact names are checked before patterns. Regex.IsMatch searches anywhere in the name, so an
    /// unanchored pattern "id" also accepts "userid".
    /// </summary>
    private bool IsPropertyDefined(SchemaNode schema, string propertyName)
    {
        if (schema.Properties != null && schema.Properties.ContainsKey(propertyName))
        {
            return true;
        }

        if (schema.PatternProperties != null)
        {
            foreach (string pattern in schema.PatternProperties.Keys)
            {
                if (Regex.IsMatch(propertyName, pattern))
                {
                    return true;
                }
            }
        }

        return false;
    }

    /// <summary>
    /// A null schema passes; false means TestType has already reported the mismatch.
    /// </summary>
    private bool ValidateArray(SchemaNode schema)
    {
        if (schema == null)
        {
            return true;
        }

        return TestType(schema, JsonSchemaType.Array);
    }

    private bool ValidateObject(SchemaNode schema)
    {
        if (schema == null)
        {
            return true;
        }

        return TestType(schema, JsonSchemaType.Object);
    }

    /// <summary>
    /// SchemaType is a set of flags: for a schema typed String|Null, an Integer token is reported
    /// and false is returned, so callers skip any further checks.
    /// </summary>
    private bool TestType(SchemaNode schema, JsonSchemaType currentType)
    {
        if (!SchemaTypeHelper.HasFlag(schema.SchemaType, currentType))
        {
            RaiseError(KeyComparisons.FormatWith(StringTable.DecodeString(2109231186), CultureInfo.InvariantCulture,
                schema.SchemaType, currentType), schema);
            return false;
        }

        return true;
    }

    /// <summary>
    /// Line info is forwarded from the inner reader when it implements ErrorContext; otherwise
    /// HasLineInfo is false and both coordinates are 0.
    /// </summary>
    bool ErrorContext.HasLineInfo()
    {
        ErrorContext lineInfo = _reader as ErrorContext;
        return lineInfo != null && lineInfo.HasLineInfo();
    }

    int ErrorContext.LineNumber
    {
        get
        {
            ErrorContext lineInfo = _reader as ErrorContext;
            if (lineInfo == null)
            {
                return 0;
            }

            return lineInfo.LineNumber;
        }
    }

    int ErrorContext.LinePosition
    {
        get
        {
            ErrorContext lineInfo = _reader as ErrorContext;
            if (lineInfo == null)
            {
                return 0;
            }

            return lineInfo.LinePosition;
        }
    }

    private sealed partial class SchemaScope
    {
        private readonly ValueKind4 _containerType;
        /// <summary>
        /// The schema nodes that apply to this container's members, as returned by CurrentSchemas.
        /// </summary>
        private readonly IList<SchemaNode> _schemas;
        /// <summary>
        /// Maps each required property name to whether it has been seen; ValidatePropertyName sets
        /// an entry to true.
        /// </summary>
        private readonly Dictionary<string, bool> _requiredProperties;
        /// <summary>
        /// The last property name read, used to look up the schemas for the next value.
        /// </summary>
        private string _currentPropertyName;
        /// <summary>
        /// The number of items counted so far by ValidateArrayItem.
        /// </summary>
        private int _arrayItemCount;
        private readonly bool _isUniqueArray;
        private JsonTokenBuilder _itemBuilder;
    }
}
