/*
 * xUnit builds a new instance for each test, so each test gets its own SurveyServer listener from
 * the field initializer, and Dispose closes it. Refuse swaps in a listener with a different srvId,
 * so every later request is turned down. Status writes and then reads the status file, which lets
 * a test set dates and counters before calling HttpUtil or QuestionnarieServer.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using MelnoNia.Helper;
using NPS.WPF.LibLogic.BLL;
using NPS.WPF.LibLogic.Data;
using NPS.WPF.LibLogic.Model;
using NPS.WPF.LibLogic.Utility;
using Xunit;

/// <summary>
/// Runs the jobs against the survey-server stand-in, listening where App.config points.
/// </summary>
public class ServerTests : IDisposable
{
    static readonly string Prefix = new Uri(ConfigurationManager.AppSettings["ActiveUrl"]).GetLeftPart(UriPartial.Authority) + "/";
    static readonly string StatusFile = Common.GetFilePathFromConfig("QstatusFile");
    /// <summary>
    /// All tests listen on this one prefix, which is one reason StorageTests turns off parallel
    /// runs for the assembly.
    /// </summary>
    HttpListener server = SurveyServer.Program.Start(Prefix, ConfigurationManager.AppSettings["srvId"]);

    public void Dispose()
    {
        server.Close();
    }

    void Refuse()
    {
        server.Close();
        // The old listener must be closed first, because HttpListener cannot start a second
        // listener on a prefix that is already in use.
        server = SurveyServer.Program.Start(Prefix, "another-srvId");
    }

    static QStatus Status(QStatus write = null)
    {
        string error;
        if (write != null)
        {
            DataStorer<QStatus>.SetObject(write, StatusFile, out error);
        }
        return DataStorer<QStatus>.GetObject(StatusFile, out error);
    }

    [Fact]
    public async Task DeviceRegistration()
    {
        Assert.True(await HttpUtil.Active());
        Assert.True(HttpUtil.ActiveForSync());
        Refuse();
        Assert.False(await HttpUtil.Active());
        Assert.False(HttpUtil.ActiveForSync());
    }

    [Fact]
    public async Task QuestionnaireDownload()
    {
        // Sets a fresh activation date so that the download runs against a known status.
        Status(new QStatus { ActivedDate = DateTime.Today });
        Questionnaire questionnaire = await QuestionnarieServer.GetQuestionnaire();
        Assert.Equal(new[] { "q1", "q2" }, questionnaire.Questions.Select(q => q.ID));
        string error;
        Assert.Equal("1001", DataStorer<Questionnaire>.GetObject(Common.GetFilePathFromConfig("QuestionsFile"), out error).ID);
        Assert.Equal("其他(请注明)", (await DataAccessor.GetQuestionItemList())[0].OptionList[2].Remark);

        Refuse();
        // With the server refusing, the parameterless load is expected to fail with the same
        // message as null input.
        Assert.Equal("加载问卷异常.", (await Assert.ThrowsAsync<Exception>(() => DataAccessor.GetQuestionItemList())).Message);
    }

    [Fact]
    public async Task AnswerUpload()
    {
        Status(new QStatus { ActivedDate = DateTime.Today, ReqTimes = 4 });
        Questionnaire questionnaire = await QuestionnarieServer.GetQuestionnaire();
        string answers = JsonHelper.JsonSerializer(new[] { new Answers { QuestionId = "q2", Answer = "9" } }.ToList());
        Assert.True(await QuestionnarieServer.AnswerQuestionnaire(questionnaire, answers));
        string accepted = File.ReadAllLines(SurveyServer.Program.AcceptedFile).Last();
        // A stored ReqTimes of 4 arrives as reqTimes "5", so the upload is expected to send the
        // stored count plus one.
        Assert.Contains("\"reqTimes\":\"5\"", accepted);
        Assert.Contains("\"answers\":[{\"answer\":\"9\",\"questionId\":\"q2\"}]", accepted);

        // A null questionnaire is expected to give false rather than throw.
        Assert.False(await QuestionnarieServer.AnswerQuestionnaire(null, answers));
    }

    [Fact]
    public async Task ServerDateSync()
    {
        Status(new QStatus { ActivedDate = new DateTime(1900, 1, 1, 12, 0, 0), Status = QStatusType.Activing, Days = 3 });
        await HttpUtil.Active();
        QStatus status = Status();
        // An Activing status with an old date is expected to turn Actived, dated today, with Days
        // reset to 0.
        Assert.Equal(new object[] { QStatusType.Actived, DateTime.Today, 0 }, new object[] { status.Status, status.ActivedDate.Date, status.Days });

        Status(new QStatus { ActivedDate = DateTime.Today.AddDays(-5), Status = QStatusType.Actived });
        await HttpUtil.Active();
        // An Actived status dated five days back is expected to report Days = 5.
        Assert.Equal(5, Status().Days);
    }
}
