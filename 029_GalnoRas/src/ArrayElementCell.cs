/*
 * Binds a typed value slot to one element of a System.Array at a long index, so reads and writes
 * through the binding go straight to that array element. The kind code 24 passed to the base
 * constructor is the same code CopyFrom checks. Clone and IsCompatible treat the array by
 * reference and never copy its contents.
 */
using System;
internal sealed class ArrayElementCell:TypedBinding
{System.Array elements;long index;public ArrayElementCell():base(24)
                    {
                        return;
                    }
                    public System.Array GetElements()
                    {
                        return elements;
                    }
                    public void SetElements(System.Array a)
                    {
                        elements = a;
                        return;
                    }
                    public long GetIndex()
                    {
                        return index;
                    }
                    public void SetIndex(long a)
                    {
                        index = a;
                        return;
                    }
                    
                    /// <summary>
                    /// Array.GetValue with a long index needs a one-dimensional array. An index
                    /// outside the bounds throws rather than returning a default.
                    /// </summary>
                    public override object GetValue2()
                    {
                        return elements.GetValue(index);
                    }
                    
                    public override void SetValue2(object a)
                    {
                        elements.SetValue(a, index);
                    }
                    
                    public override ValueNode CopyFrom(ValueNode a)
                    {
                        // Flags are copied before the kind check, so for a source whose kind is
                        // not 24 they are already overwritten when the exception is thrown.
                        SetFlags(a.GetFlags());
                        if (a.GetKind() == 24)
                        {
                            ArrayElementCell x = (ArrayElementCell)a;
                            SetElements(x.GetElements());
                            SetIndex(x.GetIndex());
                            SetSourceType(x.GetSourceType());
                        }
                        else
                        {
                            throw new ArgumentOutOfRangeException();
                        }
                        return this;
                    }
                    
                    public override ValueNode Clone()
                    {
                        ArrayElementCell a = new ArrayElementCell();
                        // The clone shares the same array object, so a write through either
                        // binding shows up in both.
                        a.SetElements(elements);
                        a.SetIndex(index);
                        a.SetSourceType(GetSourceType());
                        a.SetFlags(GetFlags());
                        return a;
                    }
                    
                    public override bool IsCompatible(TypedBinding a)
                    {
                        // The cast throws if the argument is a different TypedBinding subtype. The
                        // object casts below force reference equality, so two cells over distinct
                        // arrays with equal contents are not compatible.
                        ArrayElementCell x = (ArrayElementCell)a;
                        return (GetIndex() == x.GetIndex()) && ((object)GetElements() == (object)x.GetElements());
                    }
                }
