/*
 * Holds one ZL_Node row's ID and name.
 */
namespace EvreTix.Model
{
    /// <summary>
    /// 节点(ZL_Node)
    /// </summary>
    public class M_Node
    {
        public int NodeID { get; set; }
        public string NodeName { get; set; }
    }
}
