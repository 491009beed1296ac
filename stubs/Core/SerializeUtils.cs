// 替身：客户端框架 Core.Proxy 的本地设置保存：每个类型一个 JSON 文件，放在用户的应用数据目录下。
using System;
using System.IO;
using Newtonsoft.Json;

namespace Core.Proxy
{
    public static class SerializeUtils
    {
        /// <summary>
        /// 保存目录
        /// </summary>
        public static string Folder { get; set; } = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData, Environment.SpecialFolderOption.Create), "LineSetting");

        private static string FileOf(Type type) => Path.Combine(Folder, type.FullName + ".json");

        public static void Serialize(object obj)
        {
            Directory.CreateDirectory(Folder);
            File.WriteAllText(FileOf(obj.GetType()), JsonConvert.SerializeObject(obj, Formatting.Indented));
        }

        /// <summary>
        /// 读取，没有保存过时为 null
        /// </summary>
        public static T Deserialize<T>() where T : class
        {
            var file = FileOf(typeof(T));
            if (!File.Exists(file))
                return null;
            return JsonConvert.DeserializeObject<T>(File.ReadAllText(file));
        }
    }
}
