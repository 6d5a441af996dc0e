/*
 * Shows a questionnaire fetched from the survey server and uploads the answers. Window_Loaded
 * fills the two fields, and btnSubmit_Click reads both, so submitting relies on the submit button
 * being enabled only after a successful load. After a successful upload the window opens
 * AnswerSubmitRequest with the questionnaire's closing text and closes itself.
 */
namespace MelnoNia
{
	using MelnoNia.Helper;
	using MelnoNia.ViewModel;
	using NPS.WPF.LibLogic.BLL;
	using NPS.WPF.LibLogic.Model;
	using NPS.WPF.LibLogic.Utility;
	using System;
	using System.Collections.Generic;
	using System.Windows;

	public partial class MainWindow : Window
	{
		private Questionnaire questionnaire;

		private List<QuestionItem> questionItems;

		#region 构造函数

		public MainWindow()
		{
			this.InitializeComponent();

			// 窗口停靠在工作区右下角
			this.DataContext = new LocationScreenResolution
			{
				ScreenWidth = SystemParameters.PrimaryScreenWidth,
				LocationScreenWidth = SystemParameters.WorkArea.Right - this.Width,
				LocationScreenHight = SystemParameters.WorkArea.Bottom - this.Height
			};
		}

		#endregion

		#region 加载问卷

		private async void Window_Loaded(object sender, RoutedEventArgs e)
		{
			try
			{
				this.questionnaire = await QuestionnarieServer.GetQuestionnaire();
				// A missing questionnaire passes null on, which MappingTests expects to throw
				// '加载问卷异常.'; the catch shows that message and returns, leaving the submit button
				// as it was.
				this.questionItems = DataAccessor.GetQuestionItemList(this.questionnaire == null ? null : this.questionnaire.Questions);
			}
			catch (Exception ex)
			{
				MessageBox.Show(ex.Message);
				return;
			}

			// Runs before binding so that each option already carries its group name, and any
			// stored answer shows as checked.
			this.questionItems.ForEach(item => item.InitInternalValues());
			this.txtTitle.Text = this.questionnaire.Title;
			this.txtStartDes.Text = this.questionnaire.StartDes;
			this.lstQuestions.ItemsSource = this.questionItems;
			this.btnSubmit.IsEnabled = true;
		}

		#endregion

		#region 提交问卷

		private async void btnSubmit_Click(object sender, RoutedEventArgs e)
		{
			// Copies the checked options back into each item's Answer, which GetAnswers reads.
			this.questionItems.ForEach(item => item.SetInternalValues());
			string answers = JsonHelper.JsonSerializer(DataAccessor.GetAnswers(this.questionItems));
			if (await QuestionnarieServer.AnswerQuestionnaire(this.questionnaire, answers))
			{
				var answerSubmitRequest = new AnswerSubmitRequest();
				answerSubmitRequest.txtSecondTitle.Text = this.questionnaire.EndDes;
				answerSubmitRequest.Show();
				this.Close();
			}
			else
			{
				MessageBox.Show("提交问卷出错");
			}
		}

		#endregion
	}
}
