/*
 * Contract for an entity exposing a string identifier and a name.
 */
namespace QuavaNex.VisualStudio.IDE.Business.Shell.Model
{
    public interface IAlmEntity
    {
        string Id { get; }

        string Name { get; }
    }
}
