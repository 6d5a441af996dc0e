/*
 * Defines the data objects a WPF view binds to: a holder of three screen dimensions, question
 * items with their answer options, and the application startup handler. The question and screen
 * classes raise PropertyChanged from their setters only when the new value differs, so bound
 * controls refresh on real changes. A question of type Radio keeps its answer as a string Answer
 * and also as IsChecked flags on its OptionItem list. InitInternalValues copies Answer into the
 * flags before display, and SetInternalValues copies the first checked flag back into Answer
 * afterwards. The startup handler picks the window the application opens.
 */
using MelnoNia.ViewModel;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization.Json;
using System.Windows;
using System.Windows.Input;

namespace MelnoNia.ViewModel
{
    /// <summary>
    /// Stores a screen width and a location width and height, each raising PropertyChanged under
    /// its own property name when it changes.
    /// </summary>
    public class LocationScreenResolution : INotifyPropertyChanged
    {

        /// <summary>
        /// All three fields start at 0.0, so setting a property to 0 before any other value raises
        /// no notification.
        /// </summary>
        private double screenWidth,
        locationScreenWidth, locationScreenHight;
        public double ScreenWidth
        {
            set
            {
                // Compared with !=, so assigning double.NaN always counts as a change and notifies
                // again on every set.
                if (value != screenWidth)
                {
                    screenWidth = value;
                    OnPropertyChanged("ScreenWidth");
                }
            }
            get
            {
                return screenWidth;
            }
        }
        public double LocationScreenWidth
        {
            set
            {
                if (value != locationScreenWidth)
                {
                    locationScreenWidth = value;
                    OnPropertyChanged("LocationScreenWidth");
                }
            }
            get
            {
                return locationScreenWidth;
            }
        }
        public double LocationScreenHight
        {
            set
            {
                if (value != locationScreenHight)
                {
                    locationScreenHight = value;
                    OnPropertyChanged("LocationScreenHight");
                }
            }
            get
            {
                return locationScreenHight;
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Checks for subscribers first, so a change with no bound listener is a no-op.
        /// </summary>
        void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
    }
}

namespace MelnoNia
{
    /// <summary>
    /// 选项
    /// </summary>
    public class OptionItem
    {
        /// <summary>
        /// OptionItem raises no change notifications, so bound controls do not see IsChecked
        /// changes made in code unless they read it again.
        /// </summary>
        private bool isChecked = false;

        /// <summary>
        /// 键
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// 描述
        /// </summary>
        public string Remark { get; set; }

        /// <summary>
        /// 选中的选项
        /// </summary>
        public bool IsChecked
        {
            get
            {
                return isChecked;
            }
            set
            {
                isChecked = value;
            }
        }

        /// <summary>
        /// 分组名称 和题目ID相同
        /// </summary>
        public string GroupName { get; set; }
    }
    /// <summary>
    /// 问题项
    /// </summary>
    public class QuestionItem : INotifyPropertyChanged
    {
        /// <summary>
        /// 题目ID
        /// </summary>
        private string id;
        /// <summary>
        /// 题目标题
        /// </summary>
        private string subTitle;
        /// <summary>
        /// 问题
        /// </summary>
        private string question;
        /// <summary>
        /// 问题类型
        /// </summary>
        private QuestionType type;
        /// <summary>
        /// 输入回答
        /// </summary>
        private string answer;
        /// <summary>
        /// 选项集合
        /// </summary>
        private List<OptionItem> optionList;
        /// <summary>
        /// 选项集合是否显示
        /// </summary>
        private string selectVisibility;
        /// <summary>
        /// 问题ID
        /// </summary>
        public string ID
        {
            get
            {
                return id;
            }
            set
            {
                // String != compares contents, not references, so assigning an equal string built
                // elsewhere raises nothing.
                if (value != id)
                {
                    id = value;
                    OnPropertyChanged("ID");
                }
            }
        }
        /// <summary>
        /// 题目标题
        /// </summary>
        public string SubTitle
        {
            get
            {
                return subTitle;
            }
            set
            {
                if (value != subTitle)
                {
                    subTitle = value;
                    OnPropertyChanged("SubTitle");
                }
            }
        }
        /// <summary>
        /// 问题
        /// </summary>
        public string Question
        {
            get
            {
                return question;
            }
            set
            {
                if (value != question)
                {
                    question = value;
                    OnPropertyChanged("Question");
                }
            }
        }
        /// <summary>
        /// 问题类型
        /// </summary>
        public QuestionType Type
        {
            get
            {
                return type;
            }
            set
            {
                if (value != type)
                {
                    type = value;
                    OnPropertyChanged("Type");
                }
            }
        }
        /// <summary>
        /// 输入答案
        /// </summary>
        public string Answer
        {
            get
            {
                return answer;
            }
            set
            {
                if (value != answer)
                {
                    answer = value;
                    OnPropertyChanged("Answer");
                }
            }
        }
        /// <summary>
        /// 选项集合
        /// </summary>
        public List<OptionItem> OptionList
        {
            get
            {
                return optionList;
            }
            set
            {
                // Lists are compared by reference, so adding to or removing from the current list
                // raises no OptionList notification; only assigning a different list instance
                // does.
                if (value != optionList)
                {
                    optionList = value;
                    OnPropertyChanged("OptionList");
                }
            }
        }
        /// <summary>
        /// 选项集合是否显示
        /// </summary>
        public string SelectVisibility
        {
            get
            {
                return selectVisibility;
            }
            set
            {
                if (value != selectVisibility)
                {
                    selectVisibility = value;
                    OnPropertyChanged("SelectVisibility");
                }
            }
        }
        /// <summary>
        /// 问题类型为文本框时显示文本输入
        /// </summary>
        public string TextVisibility
        {
            get
            {
                // Returns the names of WPF Visibility values as strings: "Visible" for Text
                // questions and "Collapsed" for every other type.
                return Type == QuestionType.Text ? "Visible" : "Collapsed";
            }
        }
        /// <summary>
        /// 初始化选项，选项绑定
        /// </summary>
        public void InitInternalValues()
        {
            // 设置单选项
            if (type == QuestionType.Radio)
            {
                // A null or empty option list is skipped, and non-Radio questions are left
                // untouched.
                if (OptionList != null && OptionList.Count > 0)
                {
                    foreach (var item in OptionList)
                    {
                        // Giving every option the question ID as its group name puts each
                        // question's radio buttons in a separate group.
                        item.GroupName = ID;
                        // Only sets matching options to true and never clears others, so an option
                        // already checked stays checked. For example, with keys "A" and "B" and
                        // Answer "B", B becomes checked; if Answer matches no key, nothing is
                        // checked.
                        if (item.Key == Answer)
                        {
                            item.IsChecked = true;
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 将选项绑定结果放入选项实体中
        /// </summary>
        public void SetInternalValues()
        {
            // 设置单选项
            if (type == QuestionType.Radio)
            {
                if (OptionList != null && OptionList.Count > 0)
                {
                    foreach (var item in OptionList)
                    {
                        // Takes the first checked option in list order. With keys "A" and "B" both
                        // checked, Answer becomes "A". If none is checked, Answer keeps its
                        // previous value.
                        if (item.IsChecked)
                        {
                            this.Answer = item.Key;
                            // Stops at the first match, so later checked options never overwrite
                            // Answer.
                            break;
                        }
                    }
                }
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;
        void OnPropertyChanged(string property)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
    }
}

namespace MelnoNia
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        private void Application_Startup(object sender, StartupEventArgs e)
        {
            var app = Application.Current;
            // Sets the window to load from a relative path. This only takes effect when the
            // handler runs before the application loads its startup window.
            app.StartupUri = new Uri("MainWindow.xaml", UriKind.RelativeOrAbsolute);
        }
    }
}
