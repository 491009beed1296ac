using System;

namespace LineSetting.Models
{
    /// <summary>
    /// 报表变量：InputType 是输入模板的资源键
    /// </summary>
    public class ReportVariable
    {
        public string InputType { get; set; }
    }
}
