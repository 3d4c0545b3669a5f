/*
 * Holds one ZL_Model row's ID, name and table name.
 */
namespace EvreTix.Model
{
    /// <summary>
    /// 模型(ZL_Model)
    /// </summary>
    public class M_ModelInfo
    {
        public int ModelID { get; set; }
        public string ModelName { get; set; }
        public string TableName { get; set; }
    }
}
