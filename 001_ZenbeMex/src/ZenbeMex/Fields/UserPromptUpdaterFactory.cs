/*
 * Builds the result updater for prompting fields. It asks the document's user-prompt respondent
 * for an answer, then picks an updater by field type. When the field has the reuse switch and the
 * mail merge response cache is enabled, an answer cached under the field's start is used instead
 * of prompting, and a fresh answer is stored there. The helpers read and write the prompt text,
 * the reuse switch and the default response in the field's code arguments.
 */
using System;

namespace ZenbeMex.Fields
{
    internal static class UserPromptUpdaterFactory
    {
        // ReSharper disable once SuggestBaseTypeForParameter
        internal static FieldResultUpdater Create(Field field)
        {
            Document doc = field.FetchDocument();
            IFieldUserPromptRespondent uiRespondent = doc.FieldOptions.UserPromptRespondent;

            // Without a respondent no answer can be obtained, so the field result is left as it
            // is.
            if (uiRespondent == null)
                return new NoOpUpdater(field);

            // Both conditions are required: a field without the reuse switch prompts on every
            // update, even when caching is enabled.
            var mailMergeStored = IsResponseReused(field) && doc.MailMerge.IsResponseCacheEnabled();
            string newResult;

            // On a cache hit the respondent is never called.
            if (mailMergeStored && doc.MailMerge.TryGetCachedResponse(field.Start, out newResult))
                return CreateUpdater(field, newResult);

            // The respondent receives the prompt argument and the default-response switch
            // argument.
            newResult = uiRespondent.Respond(GetPromptText(field), GetDefaultResponse(field));

            // The answer is cached exactly as returned, before CreateUpdater checks it for null.
            if (mailMergeStored)
                doc.MailMerge.CacheResponse(field.Start, newResult);

            return CreateUpdater(field, newResult);
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        private static FieldResultUpdater CreateUpdater(Field field, String response)
        {
            // A null response, whether from the respondent or the cache, produces no update.
            if (response == null)
                return new NoOpUpdater(field);

            switch (field.Type)
            {
                case FieldType.FieldAsk:
                    // Ask updaters also receive the field's bookmark name alongside the response.
                    return new AskFieldUpdater(field, ((FieldAsk) field).BookmarkName, response);
                case FieldType.FieldFillIn:
                    return new FillInFieldUpdater(field, response);
                // Only Ask and FillIn fields are handled; any other type throws
                // InvalidOperationException.
                default:
                    throw CreateUnexpectedFieldTypeException();
            }
        }

        private static InvalidOperationException CreateUnexpectedFieldTypeException()
        {
            return new InvalidOperationException(EncryptedStrings.Get(-746044368));
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        internal static String GetPromptText(Field field)
        {
            return field.GetCodeArguments().GetArgument(GetPromptArgumentIndex(field));
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        internal static void SetPromptText(Field field, String value)
        {
            field.GetCodeArguments().SetArgument(GetPromptArgumentIndex(field), value);
        }

        private static Int32 GetPromptArgumentIndex(Field field)
        {
            // Ask fields keep the prompt in the second code argument and FillIn fields in the
            // first, so GetPromptText on an Ask field reads index 1.
            switch (field.Type)
            {
                case FieldType.FieldAsk:
                    return 1;
                case FieldType.FieldFillIn:
                    return 0;
                default:
                    throw CreateUnexpectedFieldTypeException();
            }
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        internal static Boolean IsResponseReused(Field field)
        {
            // GetUpdateMode maps this same switch name to AlwaysFill.
            return field.GetCodeArguments().HasSwitch(EncryptedStrings.Get(-746050242));
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        internal static void SetResponseReused(Field field, Boolean value)
        {
            field.GetCodeArguments().SetSwitch(EncryptedStrings.Get(-746050242), value);
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        internal static String GetDefaultResponse(Field field)
        {
            return field.GetCodeArguments().GetSwitchArgument(EncryptedStrings.Get(-745975152));
        }

        // ReSharper disable once SuggestBaseTypeForParameter
        internal static void SetDefaultResponse(Field field, String value)
        {
            field.GetCodeArguments().SetSwitchArgument(EncryptedStrings.Get(-745975152), value);
        }

        /// <summary>
        /// The reuse switch gives AlwaysFill, the default-response switch gives WhenNotExists, and
        /// any other name gives AskOnce.
        /// </summary>
        internal static PromptUpdateMode GetUpdateMode(String switchName)
        {
            if (switchName == EncryptedStrings.Get(-746050242))
                return PromptUpdateMode.AlwaysFill;
            if (switchName == EncryptedStrings.Get(-745975152))
                return PromptUpdateMode.WhenNotExists;
            return PromptUpdateMode.AskOnce;
        }
    }
}
