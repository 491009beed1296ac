/*
 * Serializable map from a table's Id to that table's column list. The map starts empty, so a new
 * instance can be filled without a null check.
 */
using System;
using System.Collections.Generic;

namespace LineSetting.Models.Settings
{
    /// <summary>
    /// 各表格的列设置，按表格 Id 保存
    /// </summary>
    [Serializable]
    public class ColumnSettingModel
    {
        public Dictionary<string, List<Column>> Setting { get; set; } = new Dictionary<string, List<Column>>();
    }
}
