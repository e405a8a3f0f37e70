/*
 * Handlers for four opcodes, each taking the emulator and the current instruction operand. The
 * instance-field store records a FieldWrite holding the field, the value and any boxed reference.
 * The static-field store writes the field directly through reflection.
 */
using System.Reflection;

#pragma warning disable

internal sealed partial class ILEmulator
{
  private static void HandleStoreField(ILEmulator emulator, StackValue operand)
  {
    BoxedReference reference;
    StackValue target;
    object value;
    checked
    {
      int token = ((Instruction) (object) operand).aeja();
      FieldInfo field = emulator.fwau(token);
      target = emulator.fvth();
      // For a BoxedReference, the stored value comes from resolving it through the emulator;
      // otherwise the value comes from the stack value itself and the FieldWrite gets a null
      // reference.
      reference = (object) target as BoxedReference;
      if (reference != null)
      {
        value = emulator.fvzw(reference).__n84d94804198f7122790e10ca();
      }
      else
      {
        value = target.__n84d94804198f7122790e10ca();
      }
      emulator.fvqe(new FieldWrite(field, value, reference));
    }
  }

  private static void HandleConstantOpcode(ILEmulator emulator, StackValue operand)
  {
    checked
    {
      emulator.fvus(Constants.adsu);
    }
  }

  private static void HandleTwoOperandOpcode(ILEmulator emulator, StackValue operand)
  {
    checked
    {
      emulator.fvva(2);
    }
  }

  private static void HandleStoreStaticField(ILEmulator emulator, StackValue operand)
  {
    checked
    {
      int token = ((Instruction) (object) operand).aeja();
      FieldInfo field = emulator.fwau(token);
      // The value is converted to the field's declared type before it is written.
      StackValue converted = StackValue.adhf(emulator.fvth().__n84d94804198f7122790e10ca(), field.FieldType);
      // The target is null because the field is static.
      field.SetValue((object) null, converted.__n84d94804198f7122790e10ca());
    }
  }
}
