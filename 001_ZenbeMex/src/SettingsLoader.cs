/// <summary>
/// Reads a settings part through the reader obtained from the context, returning at once if none
/// exists. For each matching child element it parses two integers and a flag, which is true unless
/// the attribute equals its own default, and passes them to akhk. Other elements are skipped. akic
/// runs once reading ends.
/// </summary>
internal static class SettingsLoader

{

    internal static void ApplySettings(ReaderContext context)

    {

        ReaderBase2 reader = context.akib(context.akhl().aigm());

        if (reader == null)

        {

            return;

        }



        while (reader.bcub(StringTable2.Lookup(-2076357143)))

        {

            if (reader.GetLocalName() == StringTable2.Lookup(-2076357197))

            {

                int firstValue = ValueConverter8.ParseInt(reader.GetAttribute(StringTable2.Lookup(-2076357213), StringTable2.Lookup(-2076357154)));

                int secondValue = ValueConverter8.ParseInt(reader.GetAttribute(StringTable2.Lookup(-2076357169), StringTable2.Lookup(-2076357154)));

                bool isSet = reader.GetAttribute(StringTable2.Lookup(-2076357124), StringTable2.Lookup(-2076847721)) != StringTable2.Lookup(-2076847721);

                context.akhk(firstValue, secondValue, isSet);

            }

            else

            {

                reader.SkipToEnd();

            }

        }



        context.akic();

    }

}
