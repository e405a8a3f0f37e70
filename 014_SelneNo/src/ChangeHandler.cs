/*
 * Sender-plus-arguments event delegate that carries ExceptionEventArgs. It is marked Obsolete with
 * a message saying JSON Schema validation now lives in its own package, so each use is flagged as
 * deprecated at build time.
 */
using System;

[Obsolete("JSON Schema validation has been moved to its own package. See https://www.newtonsoft.com/jsonschema for more details.")]
internal delegate void ChangeHandler(object sender, ExceptionEventArgs e);
