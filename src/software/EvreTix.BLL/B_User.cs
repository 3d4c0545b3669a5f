/*
 * Reads and changes rows in an interactive-message table whose name the caller passes. The name is
 * placed into the SQL text, while the row ID goes in as a parameter. GetUserModelInfo chooses a
 * filter from a type code, ModelState and SetModelState read and write PubStart, and DelModelInfo
 * removes a row by ID.
 */
using System.Data;
using System.Data.Common;
using EvreTix.Common;
using EvreTix.SQLDAL;
using Mono.Data.Sqlite;

namespace EvreTix.BLL
{
    /// <summary>
    /// 模型表中的互动信息
    /// </summary>
    public class B_User
    {
        /// <summary>
        /// 取互动信息,新的在前:111所有信息,15已审核,14未审核,13信息id的回复;表不可读时返回null
        /// </summary>
        public DataTable GetUserModelInfo(string tableName, int id, int type)
        {
            // By default only top-level rows (ParentID=0) are listed; any type other than 15, 14
            // or 13 (for example 111) keeps this filter.
            string where = "ParentID=0";
            switch (type)
            {
                case 15:
                    where += " and PubStart=1";
                    break;
                case 14:
                    where += " and PubStart=0";
                    break;
                // Type 13 replaces the filter rather than adding to it, so it lists the replies to
                // id instead of top-level rows.
                case 13:
                    where = "ParentID=@id";
                    break;
            }
            try
            {
                // The @id parameter is attached for every type, even when the where text doesn't
                // use it.
                return SqlHelper.ExecuteTable("select * from " + tableName + " where " + where + " order by ID desc", new SqliteParameter("@id", id));
            }
            catch (DbException)
            {
                // A DbException, such as one raised for a missing table, becomes null; any other
                // exception still propagates.
                return null;
            }
        }

        /// <summary>
        /// 取审核状态:1已审核,0未审核
        /// </summary>
        public int ModelState(string tableName, int id)
        {
            DataTable dt = SqlHelper.ExecuteTable("select PubStart from " + tableName + " where ID=@id", new SqliteParameter("@id", id));
            // A missing row reads as 0, the same as an unaudited row.
            return dt.Rows.Count > 0 ? DataConverter.CLng(dt.Rows[0]["PubStart"].ToString()) : 0;
        }

        /// <summary>
        /// 设置审核状态:13审核,12取消审核
        /// </summary>
        public void SetModelState(string tableName, int id, int type)
        {
            // Any type other than 13, not just 12, sets PubStart to 0.
            SqlHelper.ExecuteSql("update " + tableName + " set PubStart=@start where ID=@id",
                new SqliteParameter("@start", type == 13 ? 1 : 0), new SqliteParameter("@id", id));
        }

        /// <summary>
        /// 删除互动信息
        /// </summary>
        public void DelModelInfo(string tableName, int id)
        {
            // Only the row with this ID is removed; rows whose ParentID equals it remain.
            SqlHelper.ExecuteSql("delete from " + tableName + " where ID=@id", new SqliteParameter("@id", id));
        }
    }
}
