/*
 * Mutable result of LoudnessParser: a level in dB, measured at a whole-number distance, with the
 * unit text as typed.
 */
namespace Mivatra.Revit.Data
{
    public class Loudness : ILoudness
    {
        public double dB { get; set; }

        public int Distance { get; set; }

        public string DistanceUnit { get; set; }
    }
}
