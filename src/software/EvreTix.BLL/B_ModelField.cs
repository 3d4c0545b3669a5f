namespace EvreTix.BLL
{
    /// <summary>
    /// 模型字段
    /// </summary>
    public class B_ModelField
    {
    }
}
