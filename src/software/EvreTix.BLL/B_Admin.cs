/*
 * Resolves the current administrator from the ManageState cookie by matching its LoginName and
 * Password values against ZL_Manager, and returns the name and role list in a M_AdminInfo.
 * CheckIsLogin builds on that lookup and ends the request with an error message when nothing
 * matches. Every call queries the database again, and nothing is cached between calls.
 */
using System.Data;
using System.Web;
using EvreTix.Common;
using EvreTix.Model;
using EvreTix.SQLDAL;
using Mono.Data.Sqlite;

namespace EvreTix.BLL
{
    /// <summary>
    /// 管理员
    /// </summary>
    public class B_Admin
    {
        /// <summary>
        /// 取Cookie ManageState 中登录的管理员,未登录返回null
        /// </summary>
        public M_AdminInfo GetAdminLogin()
        {
            HttpCookie cookie = HttpContext.Current.Request.Cookies["ManageState"];
            if (cookie == null)
            {
                return null;
            }
            // The password from the cookie is compared as stored, so the cookie has to carry
            // exactly the string held in AdminPassword.
            DataTable dt = SqlHelper.ExecuteTable("select * from ZL_Manager where AdminName=@name and AdminPassword=@pwd",
                new SqliteParameter("@name", cookie.Values["LoginName"]), new SqliteParameter("@pwd", cookie.Values["Password"]));
            if (dt.Rows.Count == 0)
            {
                return null;
            }
            M_AdminInfo info = new M_AdminInfo();
            info.AdminName = dt.Rows[0]["AdminName"].ToString();
            info.RoleList = dt.Rows[0]["RoleList"].ToString();
            return info;
        }

        /// <summary>
        /// 检查是否登录后台
        /// </summary>
        public void CheckIsLogin()
        {
            if (GetAdminLogin() == null)
            {
                // WriteErrMsg ends the response, so callers don't need to check a return value.
                function.WriteErrMsg("请先登录后台!");
            }
        }
    }
}
