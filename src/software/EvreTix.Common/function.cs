/*
 * Shared web helpers. WriteErrMsg replaces any buffered output with a message and ends the
 * response. AccessRule compares the client address with the comma-separated ManageIP app setting
 * and calls WriteErrMsg on a mismatch.
 */
using System;
using System.Configuration;
using System.Linq;
using System.Web;

namespace EvreTix.Common
{
    /// <summary>
    /// 公共函数
    /// </summary>
    public class function
    {
        /// <summary>
        /// 输出错误信息并结束请求
        /// </summary>
        public static void WriteErrMsg(string msg)
        {
            HttpResponse response = HttpContext.Current.Response;
            response.Clear();
            response.Write(msg);
            response.End();
        }

        /// <summary>
        /// 后台访问规则:设置了ManageIP时,只允许其中的IP访问
        /// </summary>
        public static void AccessRule()
        {
            string ips = ConfigurationManager.AppSettings["ManageIP"];
            string ip = HttpContext.Current.Request.UserHostAddress;
            if (!string.IsNullOrEmpty(ips) && !ips.Split(',').Select(s => s.Trim()).Contains(ip))
            {
                WriteErrMsg("您的IP[" + ip + "]无权访问后台!");
            }
        }
    }
}
