/*
 * Stack of doubles exposed as getter and setter overloads of ValueStack.
 */
using System;
using System.Collections.Generic;

internal interface IStackHolder {
    Stack<Double> ValueStack();
    void ValueStack(Stack<Double> stack);
}
