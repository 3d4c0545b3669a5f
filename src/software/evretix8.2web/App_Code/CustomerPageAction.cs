using System.Web.UI;

/// <summary>
/// 后台页面的基类
/// </summary>
public class CustomerPageAction : Page
{
}
