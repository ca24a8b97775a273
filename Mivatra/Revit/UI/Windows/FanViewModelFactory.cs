/*
 * Builds FanViewModel instances, giving each the fan, the caller's context and the services held
 * by the factory. The fan's drawing text is split into a family path and a type name. When that
 * split succeeds, a drawing view model and a type status view model are made; otherwise both stay
 * null. The type status is named by the fan's non-blank designation, or else by the drawing's type
 * name.
 */
using System;
using System.IO;
using Serilog;
using Mivatra.Data;
using Mivatra.Logging.Serilog;
using Mivatra.Revit;
using Mivatra.Revit.Data;
using Mivatra.Revit.Services;
using Mivatra.Revit.UI.Windows;

namespace Mivatra.Revit.UI.Windows {

    public class FanViewModelFactory : IFanViewModelFactory {

        private readonly ILoudnessParser loudnessParser;
        private readonly IMivatraSelectionProgramContext selectionProgramContext;
        private readonly IRevitIdleWorker worker;
        private readonly ILoadTypeIdleWorkItemFactory loadTypeIdleWorkItemFactory;
        private readonly ILogger logger;

        public FanViewModelFactory(ILoudnessParser loudnessParser, IMivatraSelectionProgramContext selectionProgramContext, IRevitIdleWorker worker, ILoadTypeIdleWorkItemFactory loadTypeIdleWorkItemFactory, ILogger logger) {
            this.loudnessParser = loudnessParser ?? throw new ArgumentNullException(nameof(loudnessParser));
            this.selectionProgramContext = selectionProgramContext ?? throw new ArgumentNullException(nameof(selectionProgramContext));
            this.worker = worker ?? throw new ArgumentNullException(nameof(worker));
            this.loadTypeIdleWorkItemFactory = loadTypeIdleWorkItemFactory ?? throw new ArgumentNullException(nameof(loadTypeIdleWorkItemFactory));
            this.logger = logger?.ForContextEx<FanViewModelFactory>() ?? throw new ArgumentNullException(nameof(logger));
        }

        public FanViewModel CreateViewModel(IFanInfo fan, IFanViewModelContext context) {

            TypeStatusViewModel? status = null;
            // Status is null whenever the drawing text can't be parsed.
            if (TryCreateDrawingViewModel(fan, out DrawingViewModel? drawing)) {
                // If status is non-null then the TypeName is also non-null
                status = new TypeStatusViewModel(fan.Designation.AsNullIfEmptyOrWhiteSpace() ?? drawing!.TypeName!, drawing!.FamilyName);
            }

            return new FanViewModel(fan, context, drawing, status, loudnessParser, selectionProgramContext, worker, loadTypeIdleWorkItemFactory, logger);
        }

        internal static bool TryCreateDrawingViewModel(IFanInfo fan, out DrawingViewModel? viewModel) {
            if (!fan.Drawing.IsNullOrWhiteSpace() && TryParseDrawing(fan.Drawing, out string familyPath, out string typeName)) {

                // Example: "Fans\Axial\AX100:Type A" gives familyPath "Fans\Axial\AX100",
                // directoryName "Fans\Axial", and a family name of "\AX100", trimmed below to
                // "AX100".
                var directoryName = familyPath.IsNullOrEmpty() ? null : Path.GetDirectoryName(familyPath);
                // A path with no directory part yields an empty directory name, so the whole path
                // becomes the family name.
                var familyName = directoryName?.Length is { } diLength && familyPath.Length > diLength ? familyPath.Substring(diLength) : null;

                // The family name starts with the separator that followed the directory name, so
                // it is removed.
                if (familyName is not null && familyName.StartsWith(Path.DirectorySeparatorChar.ToString())) {
                    familyName = familyName.Substring(1);
                }

                viewModel = new DrawingViewModel {
                    TypeName = typeName,
                    FamilyName = familyName,
                    Path = directoryName
                };

                return true;
            }

            viewModel = null;
            return false;
        }

        /// <summary>
        /// The type name is the text after the last colon, and everything before that colon is the
        /// family path, so colons inside the path are kept. Example: "C:\Fams\AX:Big" gives family
        /// path "C:\Fams\AX" and type "Big". Text with no colon fails, and a trailing colon gives
        /// an empty type name.
        /// </summary>
        private static bool TryParseDrawing(string? text, out string familyPath, out string typeName) {

            if (text is not null) {
                var split = text.Split(':');
                if (split.Length >= 2) {
                    typeName = split[split.Length - 1];
                    familyPath = text.Substring(0, text.Length - (":" + typeName).Length);

                    return true;
                }
            }

            // The outputs are set only to satisfy the out parameters; callers read them only after
            // a true result.
            familyPath = null!;
            typeName = null!;
            return false;
        }
    }
}
