/*
 * Tracks whether a family type is loaded and how many instances are placed, through setters plus
 * invalidate and clear operations.
 */
namespace Mivatra.Revit.Services
{
    public interface ITypeStatusUpdater
    {
        void ClearPlacedInstanceCount();
        string FamilyName { get; }
        void InvalidateIsLoaded();
        void InvalidatePlacedInstanceCount();
        string TypeName { get; }
        void SetIsLoaded(bool value);
        void SetPlacedInstanceCount(int value);
    }
}
