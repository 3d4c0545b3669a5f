/*
 * Looks up one ZL_Model row by ID and copies its ID, name and table name into a new M_ModelInfo.
 * When no row matches, the object keeps 0 and null.
 */
using System.Data;
using EvreTix.Common;
using EvreTix.Model;
using EvreTix.SQLDAL;
using Mono.Data.Sqlite;

namespace EvreTix.BLL
{
    /// <summary>
    /// 模型
    /// </summary>
    public class B_Model
    {
        /// <summary>
        /// 按ID取模型,不存在时返回空模型
        /// </summary>
        public M_ModelInfo GetModelById(int id)
        {
            M_ModelInfo info = new M_ModelInfo();
            // Each matching row overwrites the fields, so with several matches the last row's
            // values are kept.
            foreach (DataRow dr in SqlHelper.ExecuteTable("select * from ZL_Model where ModelID=@id", new SqliteParameter("@id", id)).Rows)
            {
                info.ModelID = DataConverter.CLng(dr["ModelID"].ToString());
                info.ModelName = dr["ModelName"].ToString();
                info.TableName = dr["TableName"].ToString();
            }
            return info;
        }
    }
}
