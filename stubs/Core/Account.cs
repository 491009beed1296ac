// 替身：登录与权限是宿主程序的服务（不重建）；这里的账号和权限来自语言字典里的 account / permissions 设置。
using System;
using System.Linq;

namespace Core.Proxy
{
    public static class Environmental
    {
        /// <summary>
        /// 当前登录账号
        /// </summary>
        public static string Account => Language.Get("account");
    }

    public static class UserPermition
    {
        /// <summary>
        /// 当前用户是否有该权限
        /// </summary>
        public static bool HasPermition(string code)
        {
            var permissions = Language.Get("permissions") ?? string.Empty;
            return permissions.Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries).Contains(code);
        }
    }
}
