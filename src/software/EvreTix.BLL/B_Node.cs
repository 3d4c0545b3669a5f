/*
 * Looks up one ZL_Node row by ID and copies its ID and name into a new M_Node. When no row
 * matches, it keeps 0 and null.
 */
using System.Data;
using EvreTix.Common;
using EvreTix.Model;
using EvreTix.SQLDAL;
using Mono.Data.Sqlite;

namespace EvreTix.BLL
{
    /// <summary>
    /// 节点
    /// </summary>
    public class B_Node
    {
        /// <summary>
        /// 按ID取节点,不存在时返回空节点
        /// </summary>
        public M_Node GetNodeXML(int id)
        {
            M_Node info = new M_Node();
            // Each row overwrites the fields, so the last match wins.
            foreach (DataRow dr in SqlHelper.ExecuteTable("select * from ZL_Node where NodeID=@id", new SqliteParameter("@id", id)).Rows)
            {
                info.NodeID = DataConverter.CLng(dr["NodeID"].ToString());
                info.NodeName = dr["NodeName"].ToString();
            }
            return info;
        }
    }
}
