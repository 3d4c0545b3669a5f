/*
 * Holds one ZL_Pub row's ID, name, model ID and table name.
 */
namespace EvreTix.Model
{
    /// <summary>
    /// 互动模块(ZL_Pub)
    /// </summary>
    public class M_Pub
    {
        public int PubID { get; set; }
        public string PubName { get; set; }
        public int PubModelID { get; set; }
        public string PubTableName { get; set; }
    }
}
