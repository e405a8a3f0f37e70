/*
 * Converts a named object value into another object; IAiDocumentWriter.WriteDocument takes it as a
 * parameter.
 */
using System;

internal delegate Object ValueConverter(String name, Object value);
