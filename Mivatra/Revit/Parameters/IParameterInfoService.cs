/*
 * Looks up ParameterInfo definitions by Guid or lists all of them.
 */
using System;
using System.Collections.Generic;

namespace Mivatra.Revit.Parameters
{
    internal interface IParameterInfoService
    {
        ParameterInfo GetParameter(Guid id);

        IEnumerable<ParameterInfo> GetParameters();
    }
}
