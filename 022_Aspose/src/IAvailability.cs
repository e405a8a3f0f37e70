/*
 * Single Boolean query that reports whether the implementing object is available.
 */
using System;

internal interface IAvailability {
    Boolean IsAvailable();
}
