/*
 * Event-style callback that takes a sender and one further argument, and is marked Obsolete.
 */
using System;

[Obsolete("JSON Schema validation has been moved to its own package. See https://www.newtonsoft.com/jsonschema for more details.")]
internal delegate void SchemaValidationCallback(Object sender, alz args);
