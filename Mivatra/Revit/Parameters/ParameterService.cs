using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Mivatra.Logging.Serilog;
using Serilog;

namespace Mivatra.Revit.Parameters
{
    internal class ParameterService : Disposable, IParameterService
    {
        private readonly IParameterInfoService parameterInfoService;
        private readonly ILogger logger;
        private readonly Application application;
        private readonly BindingMap bindingMap;

        private string sharedParametersFilename;
        private DefinitionFile definitionFile;
        private DefinitionGroup definitionGroup;

        private bool isInitialized;

        public ParameterService(BindingMap bindingMap, Application application, IParameterInfoService parameterInfoService, ILogger logger)
        {
            this.bindingMap = bindingMap ?? throw new ArgumentNullException(nameof(bindingMap));
            this.application = application ?? throw new ArgumentNullException(nameof(application));
            this.parameterInfoService = parameterInfoService ?? throw new ArgumentNullException(nameof(parameterInfoService));
            this.logger = logger?.ForContextEx<ParameterService>() ?? throw new ArgumentNullException(nameof(logger));
        }

        public bool CreateParameterBinding(ParameterInfo parameterInfo, Category category)
        {
            EnsureInitialized();

            logger.Information(
                "Binding Parameter to Category - Parameter: {ParameterName} (ID: {ParameterId}), Category: {CategoryName}",
                parameterInfo.Name,
                parameterInfo.Guid,
                category.Name);

            var definition = definitionGroup.Definitions[parameterInfo.Name];
            var binding = bindingMap[definition] as TypeBinding;

            if (binding != null)
            {
                if (binding.Categories.OfType<Category>().Any(x => x.Id == category.Id))
                {
                    return true;
                }

                binding.Categories.Insert(category);

                return bindingMap.ReInsert(definition, binding, parameterInfo.Group.AsRevitEnum());
            }

            var categorySet = new CategorySet();
            categorySet.Insert(category);

            binding = application.Create.NewTypeBinding(categorySet);

            return bindingMap.Insert(definition, binding, parameterInfo.Group.AsRevitEnum());
        }

        protected override void DisposeManaged()
        {
            if (isInitialized)
            {
                definitionGroup.Dispose();
                definitionFile.Dispose();

                logger.Information(
                    "Resetting shared parameter file - File: {FileName}",
                    sharedParametersFilename);

                var previousFileName = application.SharedParametersFilename;
                application.SharedParametersFilename = sharedParametersFilename;

                try
                {
                    logger.Information(
                        "Deleting temporary shared parameter file - File: {FileName}",
                        previousFileName);

                    File.Delete(previousFileName);
                }
                catch (Exception ex)
                {
                    logger.Error(
                        ex,
                        "Error deleting temporary shared parameter file - File: {FileName}",
                        previousFileName);
                }
            }

            base.DisposeManaged();
        }

        private void EnsureInitialized()
        {
            if (!isInitialized)
            {
                Initialize();
            }
        }

        private void Initialize()
        {
            logger.Information("Initializing");

            var fileName = Path.GetTempFileName();
            WriteSharedParameterFile(fileName);

            logger.Information(
                "Opening shared parameter file - File: {FileName}",
                fileName);

            sharedParametersFilename = application.SharedParametersFilename;
            application.SharedParametersFilename = fileName;

            definitionFile = application.OpenSharedParameterFile();
            definitionGroup = definitionFile.Groups["TemporaryDefinitionGroup"];

            isInitialized = true;

            logger.Information("Initialized");
        }

        private void WriteSharedParameterFile(string fileName)
        {
            logger.Information(
                "Writing temporary shared parameter file - File: {FileName}",
                fileName);

            using (var sw = new StreamWriter(fileName, false))
            {
                sw.WriteLine("# This is a Revit shared parameter file.");
                sw.WriteLine("# Do not edit manually.");
                sw.WriteLine("*META\tVERSION\tMINVERSION");
                sw.WriteLine("META\t2\t1");
                sw.WriteLine("*GROUP\tID\tNAME");
                sw.WriteLine("GROUP\t1\tTemporaryDefinitionGroup");
                sw.WriteLine("*PARAM\tGUID\tNAME\tDATATYPE\tDATACATEGORY\tGROUP\tVISIBLE\tDESCRIPTION\tUSERMODIFIABLE\tHIDEWHENNOVALUE");

                foreach (var parameterInfo in parameterInfoService.GetParameters())
                {
                    sw.WriteLine(
                        $"PARAM\t{parameterInfo.Guid}\t{parameterInfo.Name}\t{parameterInfo.Type.AsString()}\t\t1\t{(parameterInfo.IsVisible ? "1" : "0")}\t{parameterInfo.Description}\t{(parameterInfo.UserModifiable ? "1" : "0")}\t{(parameterInfo.HideWhenNoValue ? "1" : "0")}");
                }
            }
        }
    }
}
