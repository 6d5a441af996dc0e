/*
 * Loads questionnaire questions and turns them into view items, or turns answered view items back
 * into answer records, by delegating to DataMappingHelper. The async overload fetches the
 * questionnaire from QuestionnarieServer first, while the other methods work on lists already in
 * hand. Each method throws a plain Exception when its input is null instead of passing null on.
 */
namespace MelnoNia.Helper
{
    using NPS.WPF.LibLogic.BLL;
    using NPS.WPF.LibLogic.Model;
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;

    public class DataAccessor
    {
        public async static Task<List<QuestionItem>> GetQuestionItemList()
        {
            Questionnaire questionnaire = await QuestionnarieServer.GetQuestionnaire();
            if (questionnaire != null && questionnaire.Questions != null)
            {
                // Only reached when both the questionnaire and its question list exist, so the
                // caller never gets null back.
                var list = DataMappingHelper.MapForViewModel(questionnaire.Questions.ToList());
                return list;
            }
            else
            {
                throw new Exception("加载问卷异常.");
            }
        }

        public static List<QuestionItem> GetQuestionItemList(IList<Questions> listQuestionModel)
        {
            if (listQuestionModel == null)
            {
                throw new Exception("加载问卷异常.");
            }

            var list = DataMappingHelper.MapForViewModel(listQuestionModel.ToList());
            return list;
        }

        /// <summary>
        /// The whole mapped list becomes the single element of the collection, so the result always
        /// holds exactly one list.
        /// </summary>
        public static ObservableCollection<List<QuestionItem>> GetQuestionItemListForObservable(IList<Questions> listQuestionModel)
        {
            ObservableCollection<List<QuestionItem>> collection = new ObservableCollection<List<QuestionItem>>();

            if (listQuestionModel == null)
            {
                throw new Exception("加载问卷异常.");
            }

            List<QuestionItem> list = DataMappingHelper.MapForViewModel(listQuestionModel.ToList());
            collection.Add(list);
            return collection;
        }

        public static List<Answers> GetAnswers(List<QuestionItem> listQuestionItem)
        {
            if (listQuestionItem == null)
            {
                throw new Exception("提交文件异常.");
            }

            var listAnswers = DataMappingHelper.MapForAnswerList(listQuestionItem);
            return listAnswers;
        }
    }
}
