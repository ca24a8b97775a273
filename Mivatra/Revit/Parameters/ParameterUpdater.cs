/*
 * Writes values into the parameters of one Revit element, reporting failures through logging and a
 * false result instead of exceptions. Each public Set finds the parameter, refuses read-only ones,
 * and hands off to a private Set that checks the storage type and converts the value. Parameters
 * addressed by GUID are first resolved through the parameter info service. When the element lacks
 * that shared parameter, the parameter service is asked to bind it to the element's category and
 * the lookup is retried. Built-in parameters are looked up directly, with no binding attempt.
 */
using Autodesk.Revit.DB;
using Mivatra.Logging;
using Mivatra.Logging.Serilog;
using Mivatra.Revit.DB;
using Serilog;
using System;

namespace Mivatra.Revit.Parameters
{
    internal class ParameterUpdater<TElement> : IParameterUpdater<TElement> where TElement : Element
    {
        private readonly IParameterInfoService infoService;
        private readonly IParameterService parameterService;
        private readonly ILogger logger;

        public ParameterUpdater(TElement element, IParameterInfoService infoService, IParameterService parameterService, ILogger logger)
        {
            Element = element ?? throw new ArgumentNullException(nameof(element));
            this.infoService = infoService ?? throw new ArgumentNullException(nameof(infoService));
            this.parameterService = parameterService ?? throw new ArgumentNullException(nameof(parameterService));
            // The logger is re-scoped to this class, and a null logger falls through to the throw.
            this.logger = logger?.ForContextEx<ParameterUpdater<TElement>>() ?? throw new ArgumentNullException(nameof(logger));
        }

        public TElement Element { get; }
        /// <summary>
        /// The explicit implementation exposes the same element through the non-generic interface.
        /// </summary>
        Element IParameterUpdater.Element => Element;

        /// <summary>
        /// Logs a warning naming the expected and actual storage types plus whichever id the
        /// definition offers: a shared parameter's GUID, else a valid internal element id, else a
        /// built-in parameter value. When none of these applies, the id part is left out.
        /// </summary>
        private void OnParameterStorageTypeMismatch(StorageType expectedStorageType, Parameter parameter, object value)
        {
            LogMessageBuilder builder = new LogMessageBuilder();
            builder.Append("Parameter Storage Type mismatch - Expected: {ExpectedStorageType}, Actual: {ActualStorageType}", expectedStorageType, parameter.StorageType);
            if (parameter.Definition is ExternalDefinition externalDefinition)
                builder.Append(", Parameter ID: {ParameterId}", externalDefinition.GUID);
            else if (parameter.Definition is InternalDefinition internalDefinition)
                if (internalDefinition.Id != ElementId.InvalidElementId)
                    builder.Append(", Parameter ID: {ParameterId}", internalDefinition.Id.IntegerValue);
                else if (internalDefinition.BuiltInParameter != BuiltInParameter.INVALID)
                    builder.Append(", Parameter ID: {ParameterId}", internalDefinition.BuiltInParameter);
            builder.Append(", Name: {ParameterName}, Value: {Value}", parameter.Definition.Name, value);
            logger.Warning(builder);
        }

        private void OnSetParameterFailed(Exception ex, Guid parameterId, object value)
        {
            logger.Error(ex, "Failed to set Parameter value - Parameter ID: {ParameterId}, Value: {Value}", parameterId, value);
        }

        /// <summary>
        /// Builds a warning for parameters that refuse writes, choosing the id the same way as the
        /// storage mismatch message.
        /// </summary>
        private void OnSetParameterReadOnly(Parameter parameter, object value)
        {
            LogMessageBuilder builder = new LogMessageBuilder();
            builder.Append("Unable to set read only Parameter - Parameter ");
            if (parameter.Definition is ExternalDefinition externalDefinition)
                builder.Append("ID: {ParameterId}, ", externalDefinition.GUID);
            else if (parameter.Definition is InternalDefinition internalDefinition)
                if (internalDefinition.Id != ElementId.InvalidElementId)
                    builder.Append("ID: {ParameterId}, ", internalDefinition.Id.IntegerValue);
                else if (internalDefinition.BuiltInParameter != BuiltInParameter.INVALID)
                    builder.Append("ID: {ParameterId}, ", internalDefinition.BuiltInParameter);
            builder.Append("Name: {ParameterName}, Value: {Value}", parameter.Definition.Name, value);
            logger.Warning(builder);
        }

        /// <summary>
        /// Returns false without logging when the element has no such built-in parameter;
        /// exceptions are logged and also give false.
        /// </summary>
        public bool Set(BuiltInParameter builtInParameter, string value)
        {
            try
            {
                if (TryGetParameter(builtInParameter, out Parameter parameter))
                {
                    if (parameter.IsReadOnly)
                    {
                        OnSetParameterReadOnly(parameter, value);
                        return false;
                    }
                    return Set(parameter, value);
                }
            }
            catch (Exception ex)
            {
                logger.Error(ex, "Failed to set Built In Parameter value - Parameter ID: {ParameterId}, Value: {Value}", builtInParameter, value);
            }
            return false;
        }

        /// <summary>
        /// Same flow as the built-in overload, except that the lookup can create a parameter
        /// binding and failures are logged with the requested id.
        /// </summary>
        public bool Set(Guid parameterId, string value)
        {
            try
            {
                if (TryGetParameter(parameterId, out Parameter parameter))
                {
                    if (parameter.IsReadOnly)
                    {
                        OnSetParameterReadOnly(parameter, value);
                        return false;
                    }
                    return Set(parameter, value);
                }
            }
            catch (Exception ex)
            {
                OnSetParameterFailed(ex, parameterId, value);
            }
            return false;
        }

        /// <summary>
        /// Converts text to the parameter's storage type. Strings are written as they are; Double
        /// and Integer parameters take the parsed value, where empty text parses to null. Any other
        /// storage type, or text that does not parse, logs a mismatch and returns false. For
        /// example "12" on an Integer parameter writes 12, "" writes null, and "twelve" is refused.
        /// </summary>
        private bool Set(Parameter parameter, string value)
        {
            if (parameter.StorageType == StorageType.String)
                return parameter.Set(value);
            if (parameter.StorageType == StorageType.Double && TryParseDouble(value, out double? doubleValue))
                return parameter.Set(doubleValue);
            if (parameter.StorageType == StorageType.Integer && TryParseInt(value, out int? intValue))
                return parameter.Set(intValue);
            OnParameterStorageTypeMismatch(StorageType.String, parameter, value);
            return false;
        }

        /// <summary>
        /// The caller's parser turns the text into a double, and the storage type is only checked
        /// afterwards by the double Set. A throwing parser is caught and logged like any other
        /// failure.
        /// </summary>
        public bool Set(Guid parameterId, string value, Func<string, double?> parser)
        {
            try
            {
                if (TryGetParameter(parameterId, out Parameter parameter))
                {
                    if (parameter.IsReadOnly)
                    {
                        OnSetParameterReadOnly(parameter, value);
                        return false;
                    }
                    double? parsedValue = parser(value);
                    return Set(parameter, parsedValue);
                }
            }
            catch (Exception ex)
            {
                OnSetParameterFailed(ex, parameterId, value);
            }
            return false;
        }

        /// <summary>
        /// Integer counterpart of the parser overload; the parsed value goes to the integer Set.
        /// </summary>
        public bool Set(Guid parameterId, string value, Func<string, int?> parser)
        {
            try
            {
                if (TryGetParameter(parameterId, out Parameter parameter))
                {
                    if (parameter.IsReadOnly)
                    {
                        OnSetParameterReadOnly(parameter, value);
                        return false;
                    }
                    int? parsedValue = parser(value);
                    return Set(parameter, parsedValue);
                }
            }
            catch (Exception ex)
            {
                OnSetParameterFailed(ex, parameterId, value);
            }
            return false;
        }

        /// <summary>
        /// With value typed as a nullable double, the null converter resolves to the converter
        /// overload below.
        /// </summary>
        public bool Set(Guid parameterId, double? value)
        {
            return Set(parameterId, value, null);
        }

        public bool Set(Guid parameterId, double? value, Func<double, double> converter)
        {
            try
            {
                if (TryGetParameter(parameterId, out Parameter parameter))
                {
                    if (parameter.IsReadOnly)
                    {
                        OnSetParameterReadOnly(parameter, value);
                        return false;
                    }
                    return Set(parameter, value, converter);
                }
            }
            catch (Exception ex)
            {
                OnSetParameterFailed(ex, parameterId, value);
            }
            return false;
        }

        /// <summary>
        /// Only Double storage is accepted; the value and converter are both handed to a Set
        /// overload on Parameter.
        /// </summary>
        private bool Set(Parameter parameter, double? value, Func<double, double> converter = null)
        {
            if (parameter.StorageType == StorageType.Double)
                return parameter.Set(value, converter);
            OnParameterStorageTypeMismatch(StorageType.Double, parameter, value);
            return false;
        }

        public bool Set(Guid parameterId, int? value)
        {
            try
            {
                if (TryGetParameter(parameterId, out Parameter parameter))
                {
                    if (parameter.IsReadOnly)
                    {
                        OnSetParameterReadOnly(parameter, value);
                        return false;
                    }
                    return Set(parameter, value);
                }
            }
            catch (Exception ex)
            {
                OnSetParameterFailed(ex, parameterId, value);
            }
            return false;
        }

        private bool Set(Parameter parameter, int? value)
        {
            // The value is written when the storage type is one of the two passed to In, Integer
            // and Double; anything else is logged as a mismatch.
            if (parameter.StorageType.In(StorageType.Integer, StorageType.Double))
                return parameter.Set(value);
            OnParameterStorageTypeMismatch(StorageType.Integer, parameter, value);
            return false;
        }

        private bool TryGetParameter(BuiltInParameter builtInParameter, out Parameter parameter)
        {
            parameter = Element.GetParameter(builtInParameter, throwIfMissing: false);
            return parameter != null;
        }

        /// <summary>
        /// Resolves the id through the info service, then searches the element by the info's Guid,
        /// so it is the GUID held by the info that must be on the element.
        /// </summary>
        private bool TryGetParameter(Guid id, out Parameter parameter)
        {
            ParameterInfo info = infoService.GetParameter(id);
            if (info == null)
            {
                logger.Warning("Parameter Info not found - ID: {ParameterId}", id);
                parameter = null;
            }
            else
            {
                parameter = Element.GetParameter(info.Guid, throwIfMissing: false);
                if (parameter == null)
                {
                    logger.Information("Creating Parameter Binding - Parameter Id: {ParameterId}, Name: {ParameterName}, Category: {CategoryName}", info.Guid, info.Name, Element.Category.Name);
                    // The binding is created for the element's whole category, and the element is
                    // then searched again; a binding that succeeds but still leaves the parameter
                    // absent is only logged.
                    if (parameterService.CreateParameterBinding(info, Element.Category))
                    {
                        logger.Information("Parameter Binding created, retrieving");
                        parameter = Element.GetParameter(info.Guid, throwIfMissing: false);
                        if (parameter != null)
                            logger.Information("Parameter retrieved - Id: {ParameterId}", parameter?.Id.IntegerValue);
                        else
                            logger.Warning("Parameter Binding created but Parameter not found on Element - Element Id: {ElementId}, Parameter Id: {ParameterId}, Name: {ParameterName}, Category: {CategoryName}", Element.Id, info.Guid, info.Name, Element.Category.Name);
                    }
                    else
                    {
                        logger.Warning("Failed to bind Parameter - Id: {ParameterId}, Name: {ParameterName}, Category: {CategoryName}", info.Guid, info.Name, Element.Category.Name);
                    }
                }
            }
            return parameter != null;
        }

        /// <summary>
        /// double.TryParse here uses the current culture. A parsed number, or null or empty text,
        /// counts as success, with empty text giving null; any other text fails and gives 0.0.
        /// </summary>
        private bool TryParseDouble(string text, out double? value)
        {
            if (double.TryParse(text, out double doubleValue))
            {
                value = doubleValue;
                return true;
            }
            if (text.IsNullOrEmpty())
            {
                value = null;
                return true;
            }
            value = 0.0;
            return false;
        }

        /// <summary>
        /// Integer twin of TryParseDouble: "7" gives 7, "" or null gives null, and fractional text
        /// such as "7.5" fails because int.TryParse rejects it.
        /// </summary>
        private bool TryParseInt(string text, out int? value)
        {
            if (int.TryParse(text, out int intValue))
            {
                value = intValue;
                return true;
            }
            if (text.IsNullOrEmpty())
            {
                value = null;
                return true;
            }
            value = 0;
            return false;
        }
    }
}
