/*
 * A Hashtable that maps integer tag codes to names. Keys are stored as boxed int values, so
 * lookups match by numeric value. LoadDefaults fills the table from pairs of resource strings, and
 * SetOctalEntry reads each key string as an octal number. SetEntry and the int indexer store
 * entries the same way.
 */
#nullable disable
using System;
using System.Collections;

#nullable enable
    internal sealed class TagNameTable : Hashtable
    {
      public TagNameTable()
      {
      }

      /// <summary>
      /// Storing to a key that already exists replaces its value instead of adding a second entry.
      /// </summary>
      public void SetEntry(int key, string value) => this[(object) key] = (object) value;

      /// <summary>
      /// Reading a key that was never stored returns null, because Hashtable returns null for
      /// absent keys and the cast to string passes null through. The (object) casts send the call
      /// to the Hashtable indexer instead of back into this one.
      /// </summary>
      public string this[int key]
      {
        get => (string) this[(object) key];
        set => this[(object) key] = (object) value;
      }

      /// <summary>
      /// Entries are added in order, so if two key strings parse to the same number, the later name
      /// wins. Entries already present under other keys are left in place.
      /// </summary>
      public void LoadDefaults()
      {
        this.SetOctalEntry(ResourceCache.Lookup(596733169), ResourceCache.Lookup(596689580));
        this.SetOctalEntry(ResourceCache.Lookup(596733159), ResourceCache.Lookup(596690542));
        this.SetOctalEntry(ResourceCache.Lookup(596733165), ResourceCache.Lookup(596689556));
        this.SetOctalEntry(ResourceCache.Lookup(596733139), ResourceCache.Lookup(596689564));
        this.SetOctalEntry(ResourceCache.Lookup(596733145), ResourceCache.Lookup(596689540));
        this.SetOctalEntry(ResourceCache.Lookup(596733135), ResourceCache.Lookup(596689548));
        this.SetOctalEntry(ResourceCache.Lookup(596732981), ResourceCache.Lookup(596689652));
        this.SetOctalEntry(ResourceCache.Lookup(596732987), ResourceCache.Lookup(596689660));
        this.SetOctalEntry(ResourceCache.Lookup(596732961), ResourceCache.Lookup(596689636));
        this.SetOctalEntry(ResourceCache.Lookup(596732951), ResourceCache.Lookup(596689644));
        this.SetOctalEntry(ResourceCache.Lookup(596732957), ResourceCache.Lookup(596689620));
        this.SetOctalEntry(ResourceCache.Lookup(596732931), ResourceCache.Lookup(596689628));
        this.SetOctalEntry(ResourceCache.Lookup(596732937), ResourceCache.Lookup(596689604));
        this.SetOctalEntry(ResourceCache.Lookup(596733055), ResourceCache.Lookup(596690501));
        this.SetOctalEntry(ResourceCache.Lookup(596733029), ResourceCache.Lookup(596689612));
        this.SetOctalEntry(ResourceCache.Lookup(596733035), ResourceCache.Lookup(596689460));
        this.SetOctalEntry(ResourceCache.Lookup(596733009), ResourceCache.Lookup(596689468));
        this.SetOctalEntry(ResourceCache.Lookup(596732999), ResourceCache.Lookup(596691387));
        this.SetOctalEntry(ResourceCache.Lookup(596733005), ResourceCache.Lookup(596691382));
        this.SetOctalEntry(ResourceCache.Lookup(596733875), ResourceCache.Lookup(596689444));
        this.SetOctalEntry(ResourceCache.Lookup(596733881), ResourceCache.Lookup(596689452));
        this.SetOctalEntry(ResourceCache.Lookup(596733871), ResourceCache.Lookup(596689428));
        this.SetOctalEntry(ResourceCache.Lookup(596733845), ResourceCache.Lookup(596689436));
        this.SetOctalEntry(ResourceCache.Lookup(596733851), ResourceCache.Lookup(596689412));
        this.SetOctalEntry(ResourceCache.Lookup(596733825), ResourceCache.Lookup(596689420));
        this.SetOctalEntry(ResourceCache.Lookup(596733943), ResourceCache.Lookup(596689524));
        this.SetOctalEntry(ResourceCache.Lookup(596733949), ResourceCache.Lookup(596689532));
        this.SetOctalEntry(ResourceCache.Lookup(596733923), ResourceCache.Lookup(596689508));
        this.SetOctalEntry(ResourceCache.Lookup(596733929), ResourceCache.Lookup(596689516));
        this.SetOctalEntry(ResourceCache.Lookup(596733919), ResourceCache.Lookup(596689492));
        this.SetOctalEntry(ResourceCache.Lookup(596733893), ResourceCache.Lookup(596690404));
        this.SetOctalEntry(ResourceCache.Lookup(596733899), ResourceCache.Lookup(596690579));
        this.SetOctalEntry(ResourceCache.Lookup(596733745), ResourceCache.Lookup(596691359));
        this.SetOctalEntry(ResourceCache.Lookup(596733735), ResourceCache.Lookup(596689011));
        this.SetOctalEntry(ResourceCache.Lookup(596733741), ResourceCache.Lookup(596690345));
        this.SetOctalEntry(ResourceCache.Lookup(596733715), ResourceCache.Lookup(596690163));
        this.SetOctalEntry(ResourceCache.Lookup(596733721), ResourceCache.Lookup(596689841));
        this.SetOctalEntry(ResourceCache.Lookup(596733711), ResourceCache.Lookup(596689575));
        this.SetOctalEntry(ResourceCache.Lookup(596733813), ResourceCache.Lookup(596690412));
        this.SetOctalEntry(ResourceCache.Lookup(596733819), ResourceCache.Lookup(596689482));
        this.SetOctalEntry(ResourceCache.Lookup(596733793), ResourceCache.Lookup(596690076));
        this.SetOctalEntry(ResourceCache.Lookup(596733783), ResourceCache.Lookup(596690092));
        this.SetOctalEntry(ResourceCache.Lookup(596733789), ResourceCache.Lookup(596690050));
        this.SetOctalEntry(ResourceCache.Lookup(596733763), ResourceCache.Lookup(596689500));
        this.SetOctalEntry(ResourceCache.Lookup(596733769), ResourceCache.Lookup(596690362));
        this.SetOctalEntry(ResourceCache.Lookup(596733631), ResourceCache.Lookup(596690669));
        this.SetOctalEntry(ResourceCache.Lookup(596733605), ResourceCache.Lookup(596690737));
        this.SetOctalEntry(ResourceCache.Lookup(596733611), ResourceCache.Lookup(596690388));
        this.SetOctalEntry(ResourceCache.Lookup(596733585), ResourceCache.Lookup(596690441));
        this.SetOctalEntry(ResourceCache.Lookup(596733575), ResourceCache.Lookup(596690471));
        this.SetOctalEntry(ResourceCache.Lookup(596733581), ResourceCache.Lookup(596690129));
        this.SetOctalEntry(ResourceCache.Lookup(596733683), ResourceCache.Lookup(596690567));
        this.SetOctalEntry(ResourceCache.Lookup(596733689), ResourceCache.Lookup(596689783));
        this.SetOctalEntry(ResourceCache.Lookup(596733679), ResourceCache.Lookup(596689815));
        this.SetOctalEntry(ResourceCache.Lookup(596733653), ResourceCache.Lookup(596689923));
        this.SetOctalEntry(ResourceCache.Lookup(596733659), ResourceCache.Lookup(596690396));
        this.SetOctalEntry(ResourceCache.Lookup(596733633), ResourceCache.Lookup(596690931));
        this.SetOctalEntry(ResourceCache.Lookup(596733495), ResourceCache.Lookup(596690916));
        this.SetOctalEntry(ResourceCache.Lookup(596733501), ResourceCache.Lookup(596690625));
        this.SetOctalEntry(ResourceCache.Lookup(596733475), ResourceCache.Lookup(596688924));
        this.SetOctalEntry(ResourceCache.Lookup(596733481), ResourceCache.Lookup(596690641));
        this.SetOctalEntry(ResourceCache.Lookup(596733471), ResourceCache.Lookup(596691332));
        this.SetOctalEntry(ResourceCache.Lookup(596733445), ResourceCache.Lookup(596690372));
        this.SetOctalEntry(ResourceCache.Lookup(596733451), ResourceCache.Lookup(596689692));
        this.SetOctalEntry(ResourceCache.Lookup(596733553), ResourceCache.Lookup(596690771));
        this.SetOctalEntry(ResourceCache.Lookup(596733543), ResourceCache.Lookup(596690557));
        this.SetOctalEntry(ResourceCache.Lookup(596733549), ResourceCache.Lookup(596690830));
        this.SetOctalEntry(ResourceCache.Lookup(596733523), ResourceCache.Lookup(596689758));
        this.SetOctalEntry(ResourceCache.Lookup(596733529), ResourceCache.Lookup(596689099));
        this.SetOctalEntry(ResourceCache.Lookup(596733519), ResourceCache.Lookup(596690144));
        this.SetOctalEntry(ResourceCache.Lookup(596709813), ResourceCache.Lookup(596690380));
        this.SetOctalEntry(ResourceCache.Lookup(596709819), ResourceCache.Lookup(596690832));
        this.SetOctalEntry(ResourceCache.Lookup(596709793), ResourceCache.Lookup(596689727));
        this.SetOctalEntry(ResourceCache.Lookup(596709783), ResourceCache.Lookup(596690841));
        this.SetOctalEntry(ResourceCache.Lookup(596709789), ResourceCache.Lookup(596689964));
        this.SetOctalEntry(ResourceCache.Lookup(596709763), ResourceCache.Lookup(596689864));
        this.SetOctalEntry(ResourceCache.Lookup(596709769), ResourceCache.Lookup(596689975));
        this.SetOctalEntry(ResourceCache.Lookup(596709887), ResourceCache.Lookup(596695944));
        this.SetOctalEntry(ResourceCache.Lookup(596709861), ResourceCache.Lookup(596691410));
        this.SetOctalEntry(ResourceCache.Lookup(596709867), ResourceCache.Lookup(596690607));
        this.SetOctalEntry(ResourceCache.Lookup(596709841), ResourceCache.Lookup(596689730));
        this.SetOctalEntry(ResourceCache.Lookup(596709831), ResourceCache.Lookup(596690015));
        this.SetOctalEntry(ResourceCache.Lookup(596709837), ResourceCache.Lookup(596690790));
        this.SetOctalEntry(ResourceCache.Lookup(596709683), ResourceCache.Lookup(596689995));
        this.SetOctalEntry(ResourceCache.Lookup(596709689), ResourceCache.Lookup(596690855));
        this.SetOctalEntry(ResourceCache.Lookup(596709679), ResourceCache.Lookup(596690228));
        this.SetOctalEntry(ResourceCache.Lookup(596709653), ResourceCache.Lookup(596690473));
        this.SetOctalEntry(ResourceCache.Lookup(596709659), ResourceCache.Lookup(596689819));
        this.SetOctalEntry(ResourceCache.Lookup(596709633), ResourceCache.Lookup(596690236));
        this.SetOctalEntry(ResourceCache.Lookup(596709751), ResourceCache.Lookup(596690212));
        this.SetOctalEntry(ResourceCache.Lookup(596709757), ResourceCache.Lookup(596690220));
        this.SetOctalEntry(ResourceCache.Lookup(596709731), ResourceCache.Lookup(596690196));
        this.SetOctalEntry(ResourceCache.Lookup(596709737), ResourceCache.Lookup(596689771));
        this.SetOctalEntry(ResourceCache.Lookup(596709727), ResourceCache.Lookup(596691447));
        this.SetOctalEntry(ResourceCache.Lookup(596709701), ResourceCache.Lookup(596690204));
        this.SetOctalEntry(ResourceCache.Lookup(596709707), ResourceCache.Lookup(596690680));
        this.SetOctalEntry(ResourceCache.Lookup(596709553), ResourceCache.Lookup(596690180));
        this.SetOctalEntry(ResourceCache.Lookup(596709543), ResourceCache.Lookup(596689664));
        this.SetOctalEntry(ResourceCache.Lookup(596709549), ResourceCache.Lookup(596688943));
        this.SetOctalEntry(ResourceCache.Lookup(596709523), ResourceCache.Lookup(596690188));
        this.SetOctalEntry(ResourceCache.Lookup(596709529), ResourceCache.Lookup(596691437));
        this.SetOctalEntry(ResourceCache.Lookup(596709519), ResourceCache.Lookup(596690436));
        this.SetOctalEntry(ResourceCache.Lookup(596709621), ResourceCache.Lookup(596689896));
        this.SetOctalEntry(ResourceCache.Lookup(596709627), ResourceCache.Lookup(596690519));
        this.SetOctalEntry(ResourceCache.Lookup(596709601), ResourceCache.Lookup(596691360));
        this.SetOctalEntry(ResourceCache.Lookup(596709591), ResourceCache.Lookup(596691448));
        this.SetOctalEntry(ResourceCache.Lookup(596709597), ResourceCache.Lookup(596690292));
        this.SetOctalEntry(ResourceCache.Lookup(596709571), ResourceCache.Lookup(596690881));
        this.SetOctalEntry(ResourceCache.Lookup(596709577), ResourceCache.Lookup(596688976));
        this.SetOctalEntry(ResourceCache.Lookup(596709439), ResourceCache.Lookup(596688960));
        this.SetOctalEntry(ResourceCache.Lookup(596709413), ResourceCache.Lookup(596688897));
        this.SetOctalEntry(ResourceCache.Lookup(596709419), ResourceCache.Lookup(596689804));
        this.SetOctalEntry(ResourceCache.Lookup(596709393), ResourceCache.Lookup(596690900));
        this.SetOctalEntry(ResourceCache.Lookup(596709383), ResourceCache.Lookup(596690754));
        this.SetOctalEntry(ResourceCache.Lookup(596709389), ResourceCache.Lookup(596689824));
        this.SetOctalEntry(ResourceCache.Lookup(596709491), ResourceCache.Lookup(596690300));
        this.SetOctalEntry(ResourceCache.Lookup(596709497), ResourceCache.Lookup(596689588));
        this.SetOctalEntry(ResourceCache.Lookup(596709487), ResourceCache.Lookup(596690608));
        this.SetOctalEntry(ResourceCache.Lookup(596709461), ResourceCache.Lookup(596688956));
        this.SetOctalEntry(ResourceCache.Lookup(596709467), ResourceCache.Lookup(596690719));
        this.SetOctalEntry(ResourceCache.Lookup(596709441), ResourceCache.Lookup(596690016));
        this.SetOctalEntry(ResourceCache.Lookup(596710327), ResourceCache.Lookup(596690698));
        this.SetOctalEntry(ResourceCache.Lookup(596710333), ResourceCache.Lookup(596690420));
        this.SetOctalEntry(ResourceCache.Lookup(596710307), ResourceCache.Lookup(596688995));
        this.SetOctalEntry(ResourceCache.Lookup(596710313), ResourceCache.Lookup(596690722));
        this.SetOctalEntry(ResourceCache.Lookup(596710303), ResourceCache.Lookup(596690034));
        this.SetOctalEntry(ResourceCache.Lookup(596710277), ResourceCache.Lookup(596690276));
        this.SetOctalEntry(ResourceCache.Lookup(596710283), ResourceCache.Lookup(596690480));
        this.SetOctalEntry(ResourceCache.Lookup(596710385), ResourceCache.Lookup(596690284));
        this.SetOctalEntry(ResourceCache.Lookup(596710375), ResourceCache.Lookup(596689937));
        this.SetOctalEntry(ResourceCache.Lookup(596710381), ResourceCache.Lookup(596689787));
        this.SetOctalEntry(ResourceCache.Lookup(596710355), ResourceCache.Lookup(596689704));
        this.SetOctalEntry(ResourceCache.Lookup(596710361), ResourceCache.Lookup(596689698));
        this.SetOctalEntry(ResourceCache.Lookup(596710351), ResourceCache.Lookup(596689905));
        this.SetOctalEntry(ResourceCache.Lookup(596710197), ResourceCache.Lookup(596689095));
        this.SetOctalEntry(ResourceCache.Lookup(596710203), ResourceCache.Lookup(596690116));
        this.SetOctalEntry(ResourceCache.Lookup(596710177), ResourceCache.Lookup(596690260));
        this.SetOctalEntry(ResourceCache.Lookup(596710167), ResourceCache.Lookup(596689860));
        this.SetOctalEntry(ResourceCache.Lookup(596710173), ResourceCache.Lookup(596690676));
        this.SetOctalEntry(ResourceCache.Lookup(596710147), ResourceCache.Lookup(596689886));
        this.SetOctalEntry(ResourceCache.Lookup(596710153), ResourceCache.Lookup(596690268));
        this.SetOctalEntry(ResourceCache.Lookup(596710271), ResourceCache.Lookup(596690311));
        this.SetOctalEntry(ResourceCache.Lookup(596710245), ResourceCache.Lookup(596690244));
        this.SetOctalEntry(ResourceCache.Lookup(596710251), ResourceCache.Lookup(596690252));
        this.SetOctalEntry(ResourceCache.Lookup(596710225), ResourceCache.Lookup(596690100));
        this.SetOctalEntry(ResourceCache.Lookup(596710215), ResourceCache.Lookup(596690108));
        this.SetOctalEntry(ResourceCache.Lookup(596710221), ResourceCache.Lookup(596689958));
        this.SetOctalEntry(ResourceCache.Lookup(596710067), ResourceCache.Lookup(596690084));
        this.SetOctalEntry(ResourceCache.Lookup(596710073), ResourceCache.Lookup(596689893));
      }

      /// <summary>
      /// Convert.ToInt32 with base 8 parses the key, so "17" becomes 15 and "377" becomes 255. A
      /// digit 8 or 9 throws FormatException. The name is then stored through the int indexer.
      /// </summary>
      protected void SetOctalEntry(string octalKey, string value) => this[Convert.ToInt32(octalKey, 8)] = value;
    }
