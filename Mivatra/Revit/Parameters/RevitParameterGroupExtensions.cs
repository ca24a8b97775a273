/*
 * Maps the RevitParameterGroup enum onto Revit's BuiltInParameterGroup, one explicit case at a
 * time.
 */
using Autodesk.Revit.DB;
using System;

namespace Mivatra.Revit.Parameters
{
    internal static class RevitParameterGroupExtensions
    {
        public static BuiltInParameterGroup AsRevitEnum(this RevitParameterGroup value)
        {
            switch (value)
            {
                case RevitParameterGroup.Invalid: return BuiltInParameterGroup.INVALID;
                case RevitParameterGroup.IdentityData: return BuiltInParameterGroup.PG_IDENTITY_DATA;
                case RevitParameterGroup.Data: return BuiltInParameterGroup.PG_DATA;
                // Several names differ from their targets: MechanicalFlow becomes
                // PG_MECHANICAL_AIRFLOW, Dimensions becomes PG_GEOMETRY and MaterialsAndFinishes
                // becomes PG_MATERIALS.
                case RevitParameterGroup.MechanicalFlow: return BuiltInParameterGroup.PG_MECHANICAL_AIRFLOW;
                case RevitParameterGroup.Mechanical: return BuiltInParameterGroup.PG_MECHANICAL;
                case RevitParameterGroup.Electrical: return BuiltInParameterGroup.PG_ELECTRICAL;
                case RevitParameterGroup.Dimensions: return BuiltInParameterGroup.PG_GEOMETRY;
                case RevitParameterGroup.MaterialsAndFinishes: return BuiltInParameterGroup.PG_MATERIALS;
                // Any value without a case throws ArgumentOutOfRangeException, so a member added
                // to the enum needs a case here.
                default: throw new ArgumentOutOfRangeException(nameof(value));
            }
        }
    }
}
