/*
 * Parses text to int with int.TryParse and returns 0 for null, empty, non-numeric or out-of-range
 * input.
 */
namespace EvreTix.Common
{
    /// <summary>
    /// 数据转换
    /// </summary>
    public class DataConverter
    {
        /// <summary>
        /// 转为整数,空或非数字返回0
        /// </summary>
        public static int CLng(string input)
        {
            int result;
            int.TryParse(input, out result);
            return result;
        }
    }
}
