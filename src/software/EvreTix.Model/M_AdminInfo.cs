/*
 * Holds the name and role list of a ZL_Manager row.
 */
namespace EvreTix.Model
{
    /// <summary>
    /// 管理员(ZL_Manager)
    /// </summary>
    public class M_AdminInfo
    {
        public string AdminName { get; set; }
        public string RoleList { get; set; }
    }
}
