namespace Aspose.OMR.Api
{
    using System;

    using Aspose.OMR.Buffers;
    using Aspose.OMR.Model;

    using Aspose.OMR.Generation;
    using Aspose.OMR.Generation.Config;
    using Aspose.OMR.Generation.Config.Elements;
    using Aspose.OMR.Generation.Config.Elements.Parents;
    using Aspose.OMR.Generation.Config.Enums;
    using Aspose.OMR.Recognition.Enums;

    /// <summary>
    /// Аоой создания преднастроенных документов
    /// </summary>
    public static class Presets
    {
        #region Bubble

        /// <summary>
        /// Создает бланк со стандартными ответами
        /// </summary>
        /// <param name="fullPath">Полный путь к файлу для сохранения</param>
        /// <param name="elementsCount">Количество ответов</param>
        /// <param name="columns">Количество ответов в строке</param>    
        /// <param name="answersCount">Количество вариантов ответов</param>  
        /// <param name="title">Заголовок</param>
        /// <param name="bubbleType">Тип бабл; по умолчанию круглый</param>
        /// <param name="bubbleSize">Размер вариантов ответа</param>
        /// <param name="settings">Параметры генерации layout</param>
        public static void CreateBubbleSheet(
            string fullPath, 
            int elementsCount, 
            int columns, 
            int answersCount, 
            string title = null,
            BubbleType bubbleType = BubbleType.Round,
            BubbleSize bubbleSize = BubbleSize.Normal,
            GlobalPageSettings settings = null)
        {
            // The same element builder feeds the recognize method, so a sheet created here with
            // equal arguments matches the layout used to read it back.
            var template = BuildElements(elementsCount, answersCount, columns, title, bubbleType, bubbleSize);

            var engine = new OmrEngine();
            var result = engine.Generate(template, settings);

            result.TemplateImage.Save(fullPath);
        }

        /// <summary>
        /// Создает тестовый бланк со стандартными ответами и анализирует его
        /// </summary>
        /// <param name="fullPath">Полный путь к файлу для анализа</param>
        /// <param name="elementsCount">Количество ответов</param>
        /// <param name="columns">Количество ответов в строке</param>
        /// <param name="answersCount">Количество вариантов ответов</param>
        /// <param name="title">Заголовок</param>
        /// <param name="bubbleType">Тип бабл; по умолчанию круглый</param>
        /// <param name="bubbleSize">Размер вариантов ответа</param>
        /// <param name="settings">Параметры генерации layout</param>
        public static string RecognizeBubbleSheet(
            string fullPath, 
            int elementsCount, 
            int columns, 
            int answersCount,
            string title = null,
            BubbleType bubbleType = BubbleType.Round,  
            BubbleSize bubbleSize = BubbleSize.Normal,
            GlobalPageSettings settings = null)
        {
            // The template is regenerated rather than loaded, so the arguments must equal those
            // used when the scanned sheet was created or answers land in the wrong cells.
            var template = BuildElements(elementsCount, answersCount, columns, title, bubbleType, bubbleSize);

            var engine = new OmrEngine();
            var result = engine.Generate(template, settings);

            var layout = result.Template;
            // A null pool factory is replaced with a new one inside the processor, so passing null
            // is allowed.
            var processor = new TemplateProcessor(layout, null, null, FormValidationLogic.Ignore);
            // The threshold of 40 is fixed here; callers of this preset cannot change it.
            RecognitionResult recognitionResult = processor.Recognize(fullPath, 40);
            return recognitionResult.GetCsv();
        }
        #endregion
        #region Generate choice boxes
        /// <summary>
        /// Создает элемент вопроса opt-in с ответами
        /// </summary>
        /// <param name="question">Вопрос</param>
        /// <param name="answers">Массив ответов</param>
        public static ChoiceBoxConfig CreateSurveyQuestion(string question,params string[] answers)
        {
            // Name and question text are both set to the question, so the question string doubles
            // as the result column name; two equal questions give two equal names.
            var config = new ChoiceBoxConfig();
            config.Name = question;
            config.QuestionText = question;

            // Each answer string becomes the name of its option; answer order on the form follows
            // array order.
            foreach (var answer in answers)
            {
                var answerConfig = new ChoiceBoxAnswerConfig() { Name = answer };
                config.Children.Add(answerConfig);
            }

            return config;
        }

        /// <summary>
        /// Создает бланк с элементами Opt-in
        /// </summary>
        /// <param name="fullPath">Полный путь к файлу для сохранения</param>
        /// <param name="title">Заголовок</param>
        /// <param name="settings">Параметры генерации layout</param>
        /// <param name="questions">Вопросы</param>
        public static void CreateSurvey(
            string fullPath, 
            string title = null, 
            GlobalPageSettings settings = null, 
            params ChoiceBoxConfig[] questions)
        {
            var template = BuildElements(questions, title);

            var engine = new OmrEngine();
            var result = engine.Generate(template, settings);

            result.TemplateImage.Save(fullPath);
        }

        /// <summary>
        /// Создает тестовый бланк с элементами opt-in и анализирует его
        /// </summary>
        /// <param name="fullPath">Полный путь к файлу для анализа</param>
        /// <param name="title">Заголовок</param>
        /// <param name="questions">Вопросы</param>
        /// <param name="settings">Параметры генерации layout</param>
        public static string RecognizeSurvey(
            string fullPath, 
            string title, 
            GlobalPageSettings settings = null, 
            params ChoiceBoxConfig[] questions)
        {
            // As with the bubble sheet, the survey is rebuilt from the same questions and title,
            // which must match the scanned form exactly.
            var template = BuildElements(questions, title);

            var engine = new OmrEngine();
            var result = engine.Generate(template, settings);

            var layout = result.Template;
            var processor = new TemplateProcessor(layout, new PoolFactory(), null, FormValidationLogic.Ignore);
            RecognitionResult recognitionResult = processor.Recognize(fullPath, 40);
            return recognitionResult.GetCsv();
        }
        #endregion
        #region Build elements
        /// <summary>
        /// Page layout order is fixed: optional title, a spacer of height 120, then the answer
        /// grid.
        /// </summary>
        private static TemplateConfig BuildElements(
            int elementsCount, 
            int answersCount, 
            int columns, 
            string title, 
            BubbleType bubbleType, 
            BubbleSize bubbleSize)
        {
            var templateConfig = new TemplateConfig();
            var pageConfig = new PageConfig();
            var answerSheet = new AnswerSheetConfig() 
            {
                AnswersCount = answersCount,
                BubbleSize = bubbleSize,
                BubbleType = bubbleType,
                ColumnsCount = columns,
                ElementsCount = elementsCount
            };

            templateConfig.Children.Add(pageConfig);

            // A null, empty or whitespace title adds neither heading nor spacer, so the grid
            // starts at the top of the page.
            if (!String.IsNullOrWhiteSpace(title))
            {
                var head = new ContentConfig() { Name = title, FontSize = 22, Alignment = AlignmentEnum.Center };
                pageConfig.Children.Add(head);
                var endLine = new EmptyLineConfig() { Height = 120};
                pageConfig.Children.Add(endLine);
            }

            pageConfig.Children.Add(answerSheet);

            return templateConfig;
        }

        private static TemplateConfig BuildElements(
            ChoiceBoxConfig[] questions,
            string title)
        {
            var templateConfig = new TemplateConfig();
            var pageConfig = new PageConfig();
            templateConfig.Children.Add(pageConfig);

            if (!String.IsNullOrWhiteSpace(title))
            {
                var head = new ContentConfig() { Name = title, FontSize = 22, Alignment = AlignmentEnum.Center };
                pageConfig.Children.Add(head);
                var endLine = new EmptyLineConfig() { Height = 120 };
                pageConfig.Children.Add(endLine);
            }

            // The same question config objects are added to the page without copying, so a config
            // passed to two calls is shared by both templates.
            foreach (var question in questions)
            {
                pageConfig.Children.Add(question);
            }

            return templateConfig;
        }
        #endregion
    }
}
