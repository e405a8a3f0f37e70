/*
 * Reports through a Boolean whether the object is ready.
 */
using System;

internal interface IReadinessCheck {
    Boolean IsReady();
}
