namespace QuavaNex.VisualStudio.Common.Foundation
{
    /// <summary>
    /// Base class of the observable models.
    /// </summary>
    public abstract class ObservableObject
    {
    }
}
