/*
 * Turns a comma-separated role ID list into one comma-wrapped list of the table names those roles
 * may manage, read from each ZL_Role row's PowerInfo.
 */
using System;
using System.Data;
using System.Linq;
using EvreTix.Common;
using EvreTix.SQLDAL;

namespace EvreTix.BLL
{
    /// <summary>
    /// 角色
    /// </summary>
    public class B_Role
    {
        /// <summary>
        /// 取角色(如",2,3,")可管理的互动表,返回",表名,表名,"
        /// </summary>
        public static string GetPowerInfoByIDs(string roleIds)
        {
            // Every piece goes through CLng, so empty or non-numeric pieces become 0; ",2,3,"
            // turns into "0,2,3,0".
            string ids = string.Join(",", roleIds.Split(',').Select(s => DataConverter.CLng(s)));
            string power = ",";
            foreach (DataRow dr in SqlHelper.ExecuteTable("select PowerInfo from ZL_Role where RoleID in (" + ids + ")").Rows)
            {
                // Empty entries are dropped, so PowerInfo ",a,,b," adds "a,b,", giving ",a,b,".
                // When there are no rows the result stays ",", and duplicates across roles are
                // kept.
                foreach (string table in dr["PowerInfo"].ToString().Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
                {
                    power += table + ",";
                }
            }
            return power;
        }
    }
}
