/*
 * Converts between service models and view items. Questions become QuestionItem objects with
 * display-ready option text, and answered QuestionItem objects become Answers records. Both
 * methods return null for a null list and otherwise keep the input order, one output per input.
 */
namespace MelnoNia.Helper
{
    using NPS.WPF.LibLogic.Model;
    using System.Collections.Generic;

    public class DataMappingHelper
    {
        public static List<QuestionItem> MapForViewModel(List<Questions> listQuestionModel)
        {
            if (listQuestionModel == null)
            {
                return null;
            }

            var listQuestion = new List<QuestionItem>();
            foreach (var item in listQuestionModel)
            {
                // The type match ignores case, so "Option" and "OPTION" both give
                // QuestionType.Option, and any other value, such as "nps" or "scale", falls to
                // QuestionType.NPS.
                var questionItem = new QuestionItem()
                {
                    ID = item.ID,
                    SubTitle = item.SubTitle,
                    Answer = item.Answer,
                    Question = item.Question,
                    Type = item.Type.ToString().ToLower() == "option" ? QuestionType.Option : QuestionType.NPS
                };

                // OptionList is left unset when the question has a null or empty option list.
                if (item.Options != null && item.Options.Count > 0)
                {
                    questionItem.OptionList = new List<OptionItem>();
                    foreach (var option in item.Options)
                    {
                        // Remark shows the name alone when there is no remark, else the remark in
                        // brackets after it: name "5" with remark "very likely" gives "5(very
                        // likely)".
                        var optionItem = new OptionItem()
                        {
                            Key = option.Name,
                            Remark = string.IsNullOrEmpty(option.Remark) ? option.Name : option.Name + "(" + option.Remark + ")"
                        };
                        questionItem.OptionList.Add(optionItem);
                    }
                }

                listQuestion.Add(questionItem);
            }

            return listQuestion;
        }

        public static List<Answers> MapForAnswerList(List<QuestionItem> listQuestionViewModel)
        {
            if (listQuestionViewModel == null)
            {
                return null;
            }

            var listQuestion = new List<Answers>();
            foreach (var item in listQuestionViewModel)
            {
                // Only the answer text and the question ID are carried over.
                var question = new Answers()
                {
                    Answer = item.Answer,
                    QuestionId = item.ID
                };

                listQuestion.Add(question);
            }

            return listQuestion;
        }
    }
}
