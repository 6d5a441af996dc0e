namespace MelnoNia
{
    /// <summary>
    /// 问题类型
    /// </summary>
    public enum QuestionType
    {
        NPS,
        Option,
        Text,
        /// <summary>
        /// 选项题以单选按钮作答，与 Option 同值
        /// </summary>
        Radio = Option
    }
}
