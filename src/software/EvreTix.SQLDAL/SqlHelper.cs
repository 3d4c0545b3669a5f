/*
 * Each call opens a new SQLite connection from the "EvreTix" connection string and rewrites a
 * leading "select top N" into SQLite's limit form. The statement then runs, and the command and
 * its connection are disposed before returning.
 */
using System.Configuration;
using System.Data;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace EvreTix.SQLDAL
{
    /// <summary>
    /// 数据库访问:SQLite 代替产品的 SQL Server,连接字符串 EvreTix
    /// </summary>
    public class SqlHelper
    {
        /// <summary>
        /// The open connection is reachable only through cmd.Connection, so the caller must dispose
        /// it, as both execute methods do.
        /// </summary>
        private static SqliteCommand GetCommand(string sql, SqliteParameter[] sp)
        {
            SqliteConnection conn = new SqliteConnection(ConfigurationManager.ConnectionStrings["EvreTix"].ConnectionString);
            conn.Open();
            //SQLite 没有 T-SQL 的 select top N ...,改写为 select ... limit N
            sql = Regex.Replace(sql, @"^\s*select\s+top\s+(\d+)\s+(.*)$", "select $2 limit $1", RegexOptions.IgnoreCase | RegexOptions.Singleline);
            SqliteCommand cmd = new SqliteCommand(sql, conn);
            // With no parameters passed, the params array is empty and nothing is added.
            cmd.Parameters.AddRange(sp);
            return cmd;
        }

        /// <summary>
        /// 执行查询,返回DataTable
        /// </summary>
        public static DataTable ExecuteTable(string sql, params SqliteParameter[] sp)
        {
            // The second using disposes the connection after the command.
            using (SqliteCommand cmd = GetCommand(sql, sp))
            using (cmd.Connection)
            {
                DataTable dt = new DataTable();
                // The connection is already open, and the adapter fills the table from the
                // command's result.
                new SqliteDataAdapter(cmd).Fill(dt);
                return dt;
            }
        }

        /// <summary>
        /// 执行语句,返回影响的行数
        /// </summary>
        public static int ExecuteSql(string sql, params SqliteParameter[] sp)
        {
            using (SqliteCommand cmd = GetCommand(sql, sp))
            using (cmd.Connection)
            {
                return cmd.ExecuteNonQuery();
            }
        }
    }
}
