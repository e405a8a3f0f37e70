/*
 * Obsolete sender and EventArgs delegate with the same signature as ChangeHandler.
 */
using System;

[Obsolete]
internal delegate void UpdateHandler(object sender, EventArgs e);
