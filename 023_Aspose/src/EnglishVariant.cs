using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Represents a language.
/// </summary>
public sealed class EnglishVariant
{
    /// <summary>
    /// Represents LCID (language ID) of a language.
    /// </summary>
    public enum EnglishLocale
    {
        /// <summary>
        /// English American
        /// </summary>
        English_American=1033,

        /// <summary>
        /// English British
        /// </summary>
        English_British=2057,

        /// <summary>
        /// English Australian
        /// </summary>
        English_Australian = 3081,

        /// <summary>
        /// English Canadian
        /// </summary>
        English_Canadian=4105,

        /// <summary>
        /// English NewZealand
        /// </summary>
        English_NewZealand =5129,

    }

    #region Member Variables

    System.Collections.Hashtable namesByLocale = new Hashtable();
    System.Collections.Hashtable names = new Hashtable();  
    #endregion

    #region Ctor
    /// <summary>
    /// Initializes a new instance of the <see cref="EnglishVariant"/> class.
    /// </summary>
    public EnglishVariant()
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="EnglishVariant"/> class.
    /// </summary>
    /// <param name="Language">The recognition language.</param>
    public EnglishVariant(string Language)
    {
        Add(Language, EnglishLocale.English_American);
    }
    #endregion

    /// <summary>
    /// Adds the specified language.
    /// </summary>
    /// <param name="language">The language.</param>
    /// <param name="lcid">The LCID.</param>
    public void Add(string language, EnglishLocale lcid)
    {
        if(!names.ContainsKey(language))
            names.Add(language, language);
        if(!namesByLocale.ContainsKey(lcid))
            namesByLocale.Add(lcid, language);
    }

    /// <summary>
    /// Determines whether the specified language is contained in this collection.
    /// </summary>
    /// <param name="language">The language.</param>
    /// <returns>
    /// true if the hashtable contains an element with the specified key; otherwise, false. 
    /// </returns>
    /// <exception cref="T:System.ArgumentNullException">
    /// key is null.
    /// </exception>
    public bool ContainsName(string language)
    {
        return this.names.ContainsKey(language);
    }


    /// <summary>
    /// Gets the names contained in this collection.
    /// </summary>
    /// <returns>
    /// An array of the contained language names.
    /// </returns>
    public string[] GetNames()
    {
        System.Collections.IEnumerator myEnumerator = this.names.Keys.GetEnumerator();
        string[] result = new string[this.names.Keys.Count];
        int i = 0;
        while (myEnumerator.MoveNext())
            result[i++] = (string)myEnumerator.Current;
        return result;
    }

    /// <summary>
    /// Gets the default language.
    /// </summary>
    /// <returns></returns>
    public string GetPreferredName()
    {
        EnglishLocale MyEnum;

        string DefaultLanguage = string.Empty;
        System.Collections.IEnumerator myEnumerator = this.namesByLocale.Keys.GetEnumerator();
        while (myEnumerator.MoveNext())
        {
            MyEnum = (EnglishLocale)myEnumerator.Current;
            
            if (string.IsNullOrEmpty(DefaultLanguage))
                DefaultLanguage = (string)namesByLocale[MyEnum];
            if (MyEnum == EnglishLocale.English_American || MyEnum == EnglishLocale.English_British || MyEnum == EnglishLocale.English_Australian || MyEnum == EnglishLocale.English_Canadian || MyEnum == EnglishLocale.English_NewZealand)
                return  (string)namesByLocale[MyEnum];

        }
        return DefaultLanguage;
        
    }
    
    #region Operator overloads

    /// <summary>
    /// Implements the operator ==.
    /// </summary>
    /// <param name="language">The language.</param>
    /// <param name="str">The STR.</param>
    /// <returns>The result of the operator</returns>
    public static bool operator ==(EnglishVariant language, string str)
    {
        if ((object)language != null)
            return language.Equals(str);
        return str == null;
    }

    /// <summary>
    /// Implements the operator ==.
    /// </summary>
    /// <param name="str">The string.</param>
    /// <param name="language">The language.</param>
    /// <returns>The result of the operator</returns>
    public static bool operator ==(string str, EnglishVariant language )
    {
        if ((object)language != null)
            return language.Equals(str);
        return str == null;
    }

    /// <summary>
    /// Implements the operator !=.
    /// </summary>
    /// <param name="language">The language.</param>
    /// <param name="str">The string.</param>
    /// <returns>The result of the operator</returns>
    public static bool operator !=(EnglishVariant language, string str)
    {
        if ((object)language != null)
            return !language.Equals(str);
        return str != null;
    }

    /// <summary>
    /// Implements the operator !=.
    /// </summary>
    /// <param name="str">The string.</param>
    /// <param name="language">The language.</param>
    /// <returns>The result of the operator</returns>
    public static bool operator !=(string str, EnglishVariant language)
    {
        if ((object)language != null)
            return !language.Equals(str);
        return str != null;
    }


    #endregion

    #region Override Methods

    /// <summary>
    /// Determines whether the specified <see cref="T:System.Object"></see> is equal to the current <see cref="T:System.Object"></see>.
    /// </summary>
    /// <param name="obj">The <see cref="T:System.Object"></see> to compare with the current <see cref="T:System.Object"></see>.</param>
    /// <returns>
    /// true if the specified <see cref="T:System.Object"></see> is equal to the current <see cref="T:System.Object"></see>; otherwise, false.
    /// </returns>
    public  override bool Equals(object obj)
    {

        string text = obj as string;
        if (text != null)
            return ContainsName(text);
        return (object)this == obj;
    }
    
    #endregion
}
