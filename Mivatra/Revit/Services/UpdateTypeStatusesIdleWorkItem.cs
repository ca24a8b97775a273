/*
 * Tells ITypeStatusUpdater objects whether their family type is loaded in the active document and
 * how many of its instances are placed. The constructor indexes the updaters by family name and
 * then by type name, ignoring case at both levels. Execute reads all families once, maps each
 * matching family's symbols by name, and counts instances for each registered type. Cancellation
 * is checked after each costly step, so a cancelled run can leave some updaters refreshed and
 * others untouched.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Mivatra.Logging.Serilog;
using Mivatra.Revit.DB;
using Serilog;
using System;
using System.Linq;
using System.Threading;

namespace Mivatra.Revit.Services
{
    public class UpdateTypeStatusesIdleWorkItem : IUpdateTypeStatusesIdleWorkItem
    {
        private readonly System.Collections.Generic.Dictionary<string, System.Collections.Generic.Dictionary<string, System.Collections.Generic.HashSet<ITypeStatusUpdater>>> statusUpdaters;
        private readonly ILogger logger;

        public UpdateTypeStatusesIdleWorkItem(System.Collections.Generic.IEnumerable<ITypeStatusUpdater> statusUpdaters, ILogger logger)
        {
            // Example: updaters with family "Fan" and "FAN" and type "A" share one outer entry and
            // one inner set. The HashSet keeps an updater only once even if it appears twice in
            // the input. A null sequence makes the ?. chain null, which reaches the throw.
            this.statusUpdaters =
                statusUpdaters?.GroupBy(x => x.FamilyName, StringComparer.InvariantCultureIgnoreCase)
                               .ToDictionary(g1 => g1.Key,
                                             g1 => g1.GroupBy(x => x.TypeName, StringComparer.InvariantCultureIgnoreCase)
                                                     .ToDictionary(g2 => g2.Key, g2 => g2.ToHashSet(), StringComparer.InvariantCultureIgnoreCase),
                                             StringComparer.InvariantCultureIgnoreCase) ??
                throw new ArgumentNullException(nameof(statusUpdaters));

            this.logger = logger?.ForContextEx<UpdateTypeStatusesIdleWorkItem>() ?? throw new ArgumentNullException(nameof(logger));
        }

        public void Execute(UIApplication application, CancellationToken cancellationToken)
        {
            logger.Information("Retrieving placed instance counts");

            Document doc = application.ActiveUIDocument.Document;
            // Families are fetched into an array once, so each registered family name below is
            // found by a scan of this array instead of a new document query.
            Family[] families = doc.Filter<Family>().ToArray();
            cancellationToken.ThrowIfCancellationRequested();

            foreach (string familyName in this.statusUpdaters.Keys.ToList())
            {
                // When no family matches, both family and familySymbols stay null. Every type
                // under this name is then reported as not loaded, and its count is cleared.
                Family family = families.FirstOrDefault(x => x.Name.Equals(familyName, StringComparison.InvariantCultureIgnoreCase));

                System.Collections.Generic.Dictionary<string, FamilySymbol> familySymbols =
                    family?.GetFamilySymbols().ToDictionary(x => x.Name, StringComparer.InvariantCultureIgnoreCase);

                cancellationToken.ThrowIfCancellationRequested();

                System.Collections.Generic.Dictionary<string, System.Collections.Generic.HashSet<ITypeStatusUpdater>> typeNameToStatusUpdaters = this.statusUpdaters[
                    familyName];

                System.Collections.Generic.List<string> typeNames = typeNameToStatusUpdaters.Keys.ToList();
                foreach (string typeName in typeNames)
                {
                    bool isLoaded = false;
                    // Null means "unknown" rather than zero. A loaded type with no instances gets
                    // SetPlacedInstanceCount(0), while a type that is not loaded gets
                    // ClearPlacedInstanceCount.
                    int? placedInstanceCount = default(int?);

                    // The family null check also guards familySymbols, which is null exactly when
                    // family is null.
                    if (family != null && familySymbols.TryGetValue(typeName, out FamilySymbol familySymbol))
                    {
                        isLoaded = true;
                        placedInstanceCount = doc.FilterInstances(familySymbol).Count();
                        cancellationToken.ThrowIfCancellationRequested();
                    }

                    // Every updater registered for this type receives the same loaded flag and the
                    // same count.
                    foreach (ITypeStatusUpdater typeStatusUpdater in typeNameToStatusUpdaters[typeName])
                    {
                        typeStatusUpdater.SetIsLoaded(isLoaded);
                        if (placedInstanceCount != null)
                        {
                            typeStatusUpdater.SetPlacedInstanceCount(placedInstanceCount.Value);
                        }
                        else
                        {
                            typeStatusUpdater.ClearPlacedInstanceCount();
                        }

                        cancellationToken.ThrowIfCancellationRequested();
                    }
                }
            }
        }
    }
}
