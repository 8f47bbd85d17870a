/*
 * Two enums: request method Get or Post, and role boss=1 or group=2.
 */
namespace GALMEZA.Service.VTrade
{
    public enum ReqType
    {
        Get,
        Post
    }
    public enum RoleType
    {
        boss = 1,
        group = 2
    }
}
