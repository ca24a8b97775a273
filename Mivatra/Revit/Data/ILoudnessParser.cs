/*
 * Parses loudness text into a dB level together with an integer distance and its unit.
 */
namespace Mivatra.Revit.Data
{
    public interface ILoudness
    {
        double dB { get; }
        int Distance { get; }
        string DistanceUnit { get; }
    }

    public interface ILoudnessParser
    {
        bool TryParse(string text, out ILoudness loudness);
    }
}
