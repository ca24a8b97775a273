using System.Threading;

namespace VelraLia
{
    public enum RevitRequestId
    {
        None = 0,
        Check_FamilySymbols,
        Load_FamilySymbol,
        CountEquipments
    }

    /// <summary>
    /// Holds the one request waiting for Revit: Make replaces it, Take hands it over and clears it.
    /// </summary>
    public class RevitRequest
    {
        private int request = (int)RevitRequestId.None;

        public void Make(RevitRequestId id)
        {
            Interlocked.Exchange(ref request, (int)id);
        }

        public RevitRequestId Take()
        {
            return (RevitRequestId)Interlocked.Exchange(ref request, (int)RevitRequestId.None);
        }
    }
}
