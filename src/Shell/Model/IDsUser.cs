/*
 * Contract for anything that exposes a user name as a string.
 */
namespace QuavaNex.VisualStudio.IDE.Business.Shell.Model
{
    public interface IDsUser
    {
        string UserName { get; }
    }
}
