internal sealed partial class NameClassifier : ClassifierBase
{
	/// <summary>
	/// Single shared instance, created once by the static constructor before any member of the
	/// class is first used, so GetInstance never returns null and every caller gets the same
	/// object.
	/// </summary>
	private static NameClassifier instance;

	/// <summary>
	/// The runtime runs a static constructor at most once per application domain and blocks
	/// concurrent first use until it finishes, so no lock is needed around the instance.
	/// </summary>
	static NameClassifier()
	{
		instance = new NameClassifier();
	}

	public static NameClassifier GetInstance()
	{
		return instance;
	}

	/// <summary>
	/// Maps one UTF-16 code unit to a small class number. The switch is checked first, so a listed
	/// character always gets its fixed class and never reaches Repeat. Results here are 0 to 5, 7,
	/// 9, 10, 15, 18, 19, 23 and 25. Characters outside the Basic Multilingual Plane arrive as
	/// surrogate halves, which are not listed and go to the fallback.
	/// </summary>
	public int FindChar(char c)
	{
		switch (c)
		{
		// Class 2: plain and no-break space, soft hyphen, accented Latin letters, Cyrillic
		// letters, some Hebrew and Arabic marks and punctuation, the zero-width non-joiner, and a
		// few dashes and quotes.
		case ' ':
		case '|':
		case '\u00a0':
		case '\u00ad':
		case '\u00af':
		case '\u00b5':
		case '\u00b7':
		case 'Ċ':
		case 'ċ':
		case 'Đ':
		case 'đ':
		case 'Ė':
		case 'ė':
		case 'Ġ':
		case 'ġ':
		case 'Ģ':
		case 'ģ':
		case 'İ':
		case 'Ķ':
		case 'ķ':
		case 'Ļ':
		case 'ļ':
		case 'Ŀ':
		case 'ŀ':
		case 'Ņ':
		case 'ņ':
		case 'ŉ':
		case 'Ő':
		case 'ő':
		case 'Ŗ':
		case 'ŗ':
		case 'Ţ':
		case 'ţ':
		case 'Ű':
		case 'ű':
		case 'Ż':
		case 'ż':
		case 'ſ':
		case 'Ǿ':
		case 'ǿ':
		case 'ʼ':
		case 'ʽ':
		case '˜':
		case '̀':
		case '́':
		case '̃':
		case '̉':
		case '̣':
		case '΅':
		case 'ς':
		case 'ϑ':
		case 'ϒ':
		case 'ϕ':
		case 'ϖ':
		case 'Ё':
		case 'Ђ':
		case 'Ѓ':
		case 'Є':
		case 'Ѕ':
		case 'І':
		case 'Ї':
		case 'Ј':
		case 'Љ':
		case 'Њ':
		case 'Ћ':
		case 'Ќ':
		case 'Ў':
		case 'Џ':
		case 'А':
		case 'Б':
		case 'В':
		case 'Г':
		case 'Д':
		case 'Е':
		case 'Ж':
		case 'З':
		case 'И':
		case 'Й':
		case 'К':
		case 'Л':
		case 'М':
		case 'Н':
		case 'О':
		case 'П':
		case 'Р':
		case 'С':
		case 'Т':
		case 'У':
		case 'Ф':
		case 'Х':
		case 'Ц':
		case 'Ч':
		case 'Ш':
		case 'Щ':
		case 'Ъ':
		case 'Ы':
		case 'Ь':
		case 'Э':
		case 'Ю':
		case 'Я':
		case 'а':
		case 'б':
		case 'в':
		case 'г':
		case 'д':
		case 'е':
		case 'ж':
		case 'з':
		case 'и':
		case 'й':
		case 'к':
		case 'л':
		case 'м':
		case 'н':
		case 'о':
		case 'п':
		case 'р':
		case 'с':
		case 'т':
		case 'у':
		case 'ф':
		case 'х':
		case 'ц':
		case 'ч':
		case 'ш':
		case 'щ':
		case 'ъ':
		case 'ы':
		case 'ь':
		case 'э':
		case 'ю':
		case 'я':
		case 'ё':
		case 'ђ':
		case 'ѓ':
		case 'є':
		case 'ѕ':
		case 'і':
		case 'ї':
		case 'ј':
		case 'љ':
		case 'њ':
		case 'ћ':
		case 'ќ':
		case 'ў':
		case 'џ':
		case 'Ѣ':
		case 'ѣ':
		case 'Ѳ':
		case 'ѳ':
		case 'Ѵ':
		case 'ѵ':
		case 'Ґ':
		case 'ґ':
		case 'ә':
		case '֖':
		case '֗':
		case '֛':
		case '֣':
		case '֤':
		case '֥':
		case '֦':
		case '֧':
		case '֪':
		case '־':
		case '׀':
		case 'ׁ':
		case 'ׂ':
		case '׃':
		case 'װ':
		case 'ױ':
		case 'ײ':
		case '،':
		case '؛':
		case '؟':
		case 'آ':
		case 'أ':
		case 'ؤ':
		case 'إ':
		case 'ئ':
		case 'ا':
		case 'ب':
		case 'ة':
		case 'ت':
		case 'ث':
		case 'ج':
		case 'ح':
		case 'خ':
		case 'د':
		case 'ذ':
		case 'ز':
		case 'س':
		case 'ش':
		case 'ص':
		case 'ض':
		case 'ط':
		case 'ظ':
		case 'ع':
		case 'غ':
		case 'ف':
		case 'ق':
		case 'ك':
		case 'م':
		case 'ن':
		case 'ه':
		case 'و':
		case 'ى':
		case 'ي':
		case '٪':
		case '٫':
		case '٬':
		case 'ٹ':
		case 'پ':
		case 'چ':
		case 'ڈ':
		case 'ڑ':
		case 'ژ':
		case 'ڤ':
		case 'گ':
		case 'ں':
		case 'ہ':
		case 'ے':
		case '\u200C':
		case '―':
		case '‗':
		case '‛':
		case '‥':
			return 2;
		// Class 3: most Hebrew base letters, Arabic rā' and lām, several Arabic marks and the
		// Arabic-Indic digits. Letters of one script do not share a class: 'כ' returns 3 while 'ך'
		// returns 7 and 'ד' returns 23.
		case 'ֽ':
		case 'ֿ':
		case 'א':
		case 'ב':
		case 'ג':
		case 'ה':
		case 'ו':
		case 'ז':
		case 'ח':
		case 'ט':
		case 'י':
		case 'כ':
		case 'ם':
		case 'מ':
		case 'ן':
		case 'נ':
		case 'ס':
		case 'ע':
		case 'ף':
		case 'פ':
		case 'ץ':
		case 'צ':
		case 'ש':
		case 'ת':
		case 'ر':
		case 'ل':
		case 'ٍ':
		case 'ِ':
		case 'ّ':
		case 'ْ':
		case '٠':
		case '١':
		case '٢':
		case '٣':
		case '٤':
		case '٥':
		case '٦':
		case '٧':
		case '٨':
		case '٩':
		case '٭':
			return 3;
		case '֑':
		case 'ـ':
		case 'ً':
		case 'ٌ':
		case 'َ':
		case 'ُ':
			return 4;
		// Classes from here to 325 each hold a few characters, mostly Hebrew points, for example
		// 'ְ' returns 18 and 'ָ' returns 25.
		case 'ּ':
			return 5;
		case 'ך':
		case 'ל':
			return 7;
		case 'ֳ':
			return 9;
		case 'ء':
			return 10;
		case 'ֱ':
		case 'ֲ':
		case 'ִ':
		case 'ֵ':
		case 'ֶ':
		case 'ַ':
		case 'ֻ':
			return 15;
		case 'ְ':
			return 18;
		case 'ֹ':
			return 19;
		case 'ד':
		case 'ק':
		case 'ר':
			return 23;
		case 'ָ':
			return 25;
		// Currency signs, math operators, arrows, shades and dingbats mostly return 2; only '₪'
		// returns 4.
		case '₡':
		case '₤':
			return 2;
		case '₪':
			return 4;
		case '€':
		case '℅':
		case 'ℓ':
		case '№':
		case 'Ω':
		case '↨':
		case '⇐':
		case '⇒':
		case '⇔':
		case '∀':
		case '∃':
		case '∆':
		case '∇':
		case '∉':
		case '∟':
		case '∼':
		case '≅':
		case '⊂':
		case '⊃':
		case '⊆':
		case '⊇':
		case '⊕':
		case '⊗':
		case '⌐':
		case '⌠':
		case '⌡':
		case '░':
		case '▒':
		case '▓':
		case '■':
		case '□':
		case '▪':
		case '▫':
		case '▬':
		case '▲':
		case '►':
		case '▼':
		case '◄':
		case '○':
		case '●':
		case '◘':
		case '◙':
		case '◦':
		case '☺':
		case '☻':
		case '☼':
		case '♀':
		case '♂':
		case '♠':
		case '♣':
		case '♥':
		case '♫':
			return 2;
		// Hebrew presentation forms are listed one by one, so an unlisted code unit in this block,
		// such as U+FB37, falls through to the Repeat check.
		case '\uFB1F':
			return 4;
		case '\uFB2A':
		case '\uFB2B':
			return 3;
		case '\uFB2C':
		case '\uFB2D':
		case '\uFB31':
		case '\uFB32':
		case '\uFB33':
		case '\uFB34':
			return 2;
		case '\uFB35':
			return 4;
		case '\uFB36':
		case '\uFB38':
		case '\uFB39':
		case '\uFB3A':
		case '\uFB3B':
		case '\uFB3C':
		case '\uFB3E':
		case '\uFB40':
		case '\uFB41':
		case '\uFB44':
		case '\uFB46':
		case '\uFB47':
		case '\uFB49':
			return 2;
		case '\uFB4A':
		case '\uFB4B':
			return 3;
		// Arabic presentation forms split between classes 2, 3 and 4: 'ﻟ' returns 3 and 'ﻤ'
		// returns 4, while 'ﻴ' returns 2.
		case 'ﭼ':
		case 'ﺎ':
		case 'ﺠ':
		case 'ﺨ':
			return 2;
		case 'ﻟ':
			return 3;
		case 'ﻤ':
			return 4;
		case 'ﻧ':
		case 'ﻪ':
		case 'ﻬ':
			return 2;
		case 'ﻳ':
			return 3;
		case 'ﻴ':
			return 2;
		}
		// Fallback for unlisted characters: any non-empty string from Repeat gives class 1, and
		// null or empty gives 0. For example, 'A' is not in the switch, so its class depends only
		// on Repeat.
		if (!string.IsNullOrEmpty(Repeat(c)))
		{
			return 1;
		}
		return 0;
	}
}
