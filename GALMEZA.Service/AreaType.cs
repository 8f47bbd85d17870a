/*
 * Defines area types as an enum whose numeric values are fixed and not sequential.
 */
namespace GALMEZA.Service
{
    /// <summary>
    /// 地区类型
    /// </summary>
    public enum AreaType
    {
        HK=852,
        CH=86,
        NZL=64
         
    }
  
}
