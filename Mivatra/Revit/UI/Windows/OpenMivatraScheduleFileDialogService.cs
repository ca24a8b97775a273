/*
 * Shows the open-file dialog for schedule files through the general dialog service, with a fixed
 * title and filter, and logs before and after it. The file name passes by ref both ways: its
 * incoming value seeds the dialog and the service may replace it. The result is returned
 * unchanged.
 */
using System;
using Mivatra.Logging.Serilog;
using Mivatra.Windows.Services.Dialogs;
using Serilog;

namespace Mivatra.Revit.UI.Windows;
public class OpenMivatraScheduleFileDialogService : IOpenMivatraScheduleFileDialogService
{
    private readonly IOpenFileDialogService openFileDialogService;
    private readonly ILogger logger;
    public OpenMivatraScheduleFileDialogService(IOpenFileDialogService openFileDialogService, ILogger logger)
    {
        this.openFileDialogService = openFileDialogService ?? throw new ArgumentNullException(nameof(openFileDialogService));
        this.logger = logger?.ForContextEx<OpenMivatraScheduleFileDialogService>() ?? throw new ArgumentNullException(nameof(logger));
    }
    /// <inheritdoc />
    public CommonDialogResult Show(nint ownerWindowHandle, ref string? fileName)
    {
        this.logger.Information("Showing Open File Dialog");

        // The filter has two label|pattern pairs: .fanx schedule files first, then all files.
        var result = this.openFileDialogService.Show(
            ownerWindowHandle,
            "Open Mivatra Schedule",
            "Mivatra Schedule Files (*.fanx)|*.fanx|All Files (*.*)|*.*",
            ref fileName);

        this.logger.Information("Open File Dialog closed - Result: {DialogResult}", result);

        return result;
    }
}
