// 替身：客户端框架 Core.Proxy 的语言与设置读取。读取输出目录下的 Lang/zh-CN.xaml（WPF ResourceDictionary），不依赖 WPF。
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace Core.Proxy
{
    public static class Language
    {
        private static readonly XNamespace X = "http://schemas.microsoft.com/winfx/2006/xaml";
        private static Dictionary<string, string> _texts;

        /// <summary>
        /// 语言文件路径
        /// </summary>
        private static readonly string File = Path.Combine(AppContext.BaseDirectory, "Lang", "zh-CN.xaml");

        private static Dictionary<string, string> Texts
        {
            get
            {
                if (_texts == null)
                {
                    var doc = XDocument.Load(File);
                    _texts = doc.Root.Elements()
                        .Where(e => e.Attribute(X + "Key") != null)
                        .GroupBy(e => e.Attribute(X + "Key").Value)
                        .ToDictionary(g => g.Key, g => g.Last().Value);
                }
                return _texts;
            }
        }

        /// <summary>
        /// 取文本，没有时为 null
        /// </summary>
        public static string Get(string key)
        {
            if (key == null)
                return null;
            return Texts.TryGetValue(key, out var text) ? text : null;
        }

        /// <summary>
        /// 取带参数的文本：参数本身也是一个键
        /// </summary>
        public static string Get(string key, string argKey)
        {
            return string.Format(Get(key) ?? string.Empty, Get(argKey));
        }
    }
}
