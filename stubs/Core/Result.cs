// 替身：客户端框架 Core.Proxy 的服务端应答 {Status, Message, Data}。
namespace Core.Proxy
{
    public class Result<T>
    {
        /// <summary>
        /// "success" 表示成功
        /// </summary>
        public string Status { get; set; }

        public string Message { get; set; }

        public T Data { get; set; }
    }
}
