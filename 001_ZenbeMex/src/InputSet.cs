/*
 * Holds named inputs and outputs whose text is evaluated into a shared numeric store, and serves
 * lookups from that store as an IMeasurer. Entries are created by the context's buak. Initialize
 * seeds two named values, then evaluates defaults, inputs and outputs in that order, storing each
 * result under the entry's name. Clone deep-copies the lists and the store, and HasMismatch
 * compares the numeric codes of the inputs against those parsed from a drawing fragment.
 */
using System;
using System.Collections;
using System.Collections.Generic;

internal sealed class InputSet : IMeasurer
{
   private System.Collections.Generic.IList<FormatState2> defaultEntries;
   private System.Collections.Generic.List<FormatState2> inputs = new System.Collections.Generic.List<FormatState2>();
   private IPropertyBag2 context = new DefaultContext2();
   private SettingsStore<string> values = new SettingsStore<string>();
   private System.Collections.Generic.List<FormatState2> outputs = new System.Collections.Generic.List<FormatState2>();

   public InputSet()
   {
   }

   /// <summary>
   /// The copy keeps the fresh DefaultContext2 from its field initializer, not this instance's
   /// context, so a context set through SetContext is not carried over. When defaultEntries is null
   /// here, it stays null in the copy.
   /// </summary>
   public InputSet Clone()
   {
      InputSet copy = new InputSet();
      copy.outputs = new System.Collections.Generic.List<FormatState2>();
      SettingsStore<string>.dox iterator;
      foreach (FormatState2 current in this.outputs)
      {
         copy.outputs.Add(current.Clone());
      }
      copy.inputs = new System.Collections.Generic.List<FormatState2>();
      foreach (FormatState2 current2 in this.inputs)
      {
         copy.inputs.Add(current2.Clone());
      }
      copy.values = new SettingsStore<string>();
      iterator = this.values.atuw();
      while (iterator.atvp())
      {
         copy.values.atur(iterator.atvt(), iterator.atvu());
      }
      if (this.defaultEntries != null)
      {
         copy.defaultEntries = new System.Collections.Generic.List<FormatState2>();
         foreach (FormatState2 current3 in this.defaultEntries)
         {
            copy.defaultEntries.Add(current3.Clone());
         }
      }
      return copy;
   }

   public double MeasureText(string name)
   {
      // When atvh flags the stored value, this throws ArgumentOutOfRangeException naming the
      // requested entry instead of returning it.
      double num = this.values[name];
      if (SettingsStore<string>.atvh(num))
      {
         throw new System.ArgumentOutOfRangeException(name, System.String.Format(StringTable.cgza(1247248969), name));
      }
      return num;
   }

   internal void AddInput(string name, string value, bool locked)
   {
      FormatState2 item = this.GetContext().buak(value, name, locked);
      this.inputs.Add(item);
   }

   internal void AddNumber(string name, double value)
   {
      this.AddInput(name, System.String.Format(StringTable.cgza(1247156643), FormatHelper.FormatDoubleInvariant(value)), false);
   }

   internal void AddAllInputs()
   {
      // The count is taken before the loop, so only the original entries are re-added, once each,
      // as unlocked copies of their current text. The list ends up twice as long.
      int count = this.GetInputs().Count;
      for (int i = 0; i < count; i++)
      {
         this.AddInput(this.GetInputs()[i].GetName(), this.GetInputs()[i].GetFont().bidq(), false);
      }
   }

   internal bool HasPending()
   {
      foreach (FormatState2 current in this.GetInputs())
      {
         if (!current.IsLocked())
         {
            return true;
         }
      }
      return false;
   }

   internal bool HasMismatch(string text)
   {
      Diagram diagram = DrawingShapeReader.ReadFragment(text);
      System.Collections.Generic.List<int> expected = InputSet.CollectCodes(diagram.eehg().GetInputs());
      List<int> list = InputSet.CollectCodes(this.GetInputs());
      // An empty list on either side counts as no mismatch; otherwise craj decides on the two code
      // arrays, taken in list order.
      if (diagram.eehg().GetInputs().Count == 0 || list.Count == 0 || ArrayHelper.craj(expected.ToArray(), list.ToArray()))
      {
         return false;
      }
      return true;
   }

   private static System.Collections.Generic.List<int> CollectCodes(System.Collections.Generic.IList<FormatState2> entries)
   {
      System.Collections.Generic.List<int> list = new System.Collections.Generic.List<int>();
      foreach (FormatState2 current in entries)
      {
         // Takes the second space-separated token of each entry's text, so "a 12" yields 12. Text
         // without a space makes the index throw IndexOutOfRangeException.
         int item = FormatHelper.ParseIntOrMin(current.GetFont().bidq().Split(new char[]
         {
            ' '
         })[1]);
         list.Add(item);
      }
      return list;
   }

   internal void AddOutput(string name, string value, bool locked)
   {
      FormatState2 item = this.GetContext().buak(value, name, locked);
      this.outputs.Add(item);
   }

   internal void Initialize(double first, double second)
   {
      this.values.atus();
      this.values[StringTable.cgza(1247022073)] = first;
      this.values[StringTable.cgza(1247024233)] = second;
      this.defaultEntries = this.GetContext().buak();
      // Order matters here. Each ador call gets this instance as the measurer, so an entry
      // evaluated later can find values already stored by the two seeds and by earlier entries.
      this.EvaluateAll(this.defaultEntries);
      this.EvaluateAll(this.inputs);
      this.EvaluateAll(this.outputs);
   }

   private void EvaluateAll(System.Collections.Generic.IList<FormatState2> entries)
   {
      foreach (FormatState2 current in entries)
      {
         this.values[current.GetName()] = current.GetFont().ador(this);
      }
   }

   internal System.Collections.Generic.IList<FormatState2> GetInputs()
   {
      // Returns the live list, so changes made by callers affect later evaluation and cloning.
      return this.inputs;
   }

   internal System.Collections.Generic.IList<FormatState2> GetOutputs()
   {
      return this.outputs;
   }

   internal IPropertyBag2 GetContext()
   {
      return this.context;
   }

   internal void SetContext(IPropertyBag2 value)
   {
      this.context = value;
   }
}
