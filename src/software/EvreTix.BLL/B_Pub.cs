/*
 * Reads ZL_Pub modules. GetSelect maps one row by ID into M_Pub and leaves defaults when the ID is
 * absent. Select_Where runs a query assembled from the caller's field list, where text and
 * optional order text, and passes no parameters.
 */
using System.Data;
using EvreTix.Common;
using EvreTix.Model;
using EvreTix.SQLDAL;
using Mono.Data.Sqlite;

namespace EvreTix.BLL
{
    /// <summary>
    /// 互动模块
    /// </summary>
    public class B_Pub
    {
        /// <summary>
        /// 按ID取模块,不存在时返回空模块
        /// </summary>
        public M_Pub GetSelect(int id)
        {
            M_Pub info = new M_Pub();
            foreach (DataRow dr in SqlHelper.ExecuteTable("select * from ZL_Pub where PubID=@id", new SqliteParameter("@id", id)).Rows)
            {
                info.PubID = DataConverter.CLng(dr["PubID"].ToString());
                info.PubName = dr["PubName"].ToString();
                info.PubModelID = DataConverter.CLng(dr["PubModelID"].ToString());
                info.PubTableName = dr["PubTableName"].ToString();
            }
            return info;
        }

        /// <summary>
        /// 按条件查询模块
        /// </summary>
        public DataTable Select_Where(string strWhere, string strField, string strOrder)
        {
            // strWhere is always appended after "where", so an empty value leaves the clause empty
            // and the query fails.
            string sql = "select " + strField + " from ZL_Pub where " + strWhere;
            // "order by" is added only when strOrder has text.
            if (!string.IsNullOrEmpty(strOrder))
            {
                sql += " order by " + strOrder;
            }
            return SqlHelper.ExecuteTable(sql);
        }
    }
}
