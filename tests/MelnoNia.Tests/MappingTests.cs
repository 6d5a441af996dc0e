/*
 * Checks DataAccessor's mapping from server Questions to QuestionItems and back to Answers, with
 * no server involved. ServerQuestions builds one option question and one nps question. The tests
 * follow the same order MainWindow uses: map, InitInternalValues, user edits, SetInternalValues,
 * then GetAnswers.
 */
using System;
using System.Collections.Generic;
using MelnoNia;
using MelnoNia.Helper;
using NPS.WPF.LibLogic.Model;
using Xunit;

public class MappingTests
{
    static List<Questions> ServerQuestions(string chosen)
    {
        return new List<Questions>
        {
            new Questions { ID = "q1", Type = "Option", SubTitle = "1", Question = "where", Answer = chosen, Options = new List<Option> { new Option { Name = "a" }, new Option { Name = "b", Remark = "note" } } },
            new Questions { ID = "q2", Type = "nps", Question = "score" },
        };
    }

    [Fact]
    public void ChosenOptionReachesTheAnswers()
    {
        List<QuestionItem> items = DataAccessor.GetQuestionItemList(ServerQuestions(null));
        Assert.Equal(new[] { QuestionType.Option, QuestionType.NPS }, new[] { items[0].Type, items[1].Type });
        // An option with a Remark is expected to read 'Name(Remark)', and one without it the bare
        // Name.
        Assert.Equal(new[] { "a", "b(note)" }, items[0].OptionList.ConvertAll(o => o.Remark));
        Assert.Null(items[1].OptionList);

        items.ForEach(i => i.InitInternalValues());
        Assert.All(items[0].OptionList, o => Assert.Equal("q1", o.GroupName));
        items[0].OptionList[1].IsChecked = true;
        items[1].Answer = "9";
        items.ForEach(i => i.SetInternalValues());

        List<Answers> answers = DataAccessor.GetAnswers(items);
        // Checking option 'b' gives answer 'b', the Name without its remark. The nps answer '9'
        // passes through unchanged.
        Assert.Equal(new[] { "q1:b", "q2:9" }, answers.ConvertAll(a => a.QuestionId + ":" + a.Answer));
    }

    [Fact]
    public void StoredAnswerStartsChecked()
    {
        var items = DataAccessor.GetQuestionItemListForObservable(ServerQuestions("a"));
        // The observable variant gives one outer entry for these two questions, and items[0][0] is
        // the option question.
        Assert.Single(items);
        items[0][0].InitInternalValues();
        // The stored Answer 'a' is expected to check the first option once InitInternalValues
        // runs.
        Assert.Equal(new[] { true, false }, items[0][0].OptionList.ConvertAll(o => o.IsChecked));
    }

    [Fact]
    public void NullInputThrows()
    {
        // Null input throws a plain Exception, so callers can catch Exception as MainWindow does.
        Assert.Equal("加载问卷异常.", Assert.Throws<Exception>(() => DataAccessor.GetQuestionItemList(null)).Message);
        Assert.Equal("加载问卷异常.", Assert.Throws<Exception>(() => DataAccessor.GetQuestionItemListForObservable(null)).Message);
        Assert.Equal("提交文件异常.", Assert.Throws<Exception>(() => DataAccessor.GetAnswers(null)).Message);
    }
}
