/*
 * Provides a platform identifier string together with the kind of code authorization it uses.
 */
namespace EduUtils.Interface.DRM.Helpers
{
    public enum CodeAuthType
    {
        NONE = 0,
        HW_ID = 1,
        G_ID = 2,
        A_ID = 3
    }

    public interface IPlatformID
    {
        string getID();         
        CodeAuthType getAuthType();
    }
}
