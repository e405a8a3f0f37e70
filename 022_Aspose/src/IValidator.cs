/*
 * Returns a Boolean verdict for a ParseException3 instance.
 */
using System;

internal interface IValidator {
    Boolean IsValid(ParseException3 exception);
}
