/*
 * Turns an XML document into an IMivatraSchedule.
 */
using System.Xml.Linq;

namespace Mivatra.Data
{
    public interface IMivatraScheduleReader
    {
        IMivatraSchedule Read(XDocument document);
    }
}
