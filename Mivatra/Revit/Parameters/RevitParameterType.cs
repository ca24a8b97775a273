namespace Mivatra.Revit.Parameters
{
    /// <summary>
    /// Values are explicit and not contiguous. Anything that stores them as numbers depends on each
    /// value staying as it is. No member is zero, so a default value names no type.
    /// </summary>
    internal enum RevitParameterType
    {
        /// <summary> A text parameter. </summary>
        Text = 1,

        /// <summary> An integer (null, yes/no) parameter. </summary>
        Integer = 2,

        /// <summary> A real number parameter. </summary>
        Number = 3,

        /// <summary> A length parameter. </summary>
        Length = 4,

        /// <summary> An angular parameter. </summary>
        Angle = 7,

        /// <summary> A URL parameter. </summary>
        URL = 8,

        /// <summary> A number of poles parameter. </summary>
        NumberOfPoles = 15,

        /// <summary> A pressure parameter. </summary>
        HVACPressure = 112,

        /// <summary> A velocity parameter. </summary>
        HVACVelocity = 114,

        /// <summary> An airflow parameter. </summary>
        HVACAirflow = 115,

        /// <summary> An electric current parameter. </summary>
        ElectricalCurrent = 119,

        /// <summary> An electric potential parameter. </summary>
        ElectricalPotential = 120,

        /// <summary> An electric frequency parameter. </summary>
        ElectricalFrequency = 121,

        /// <summary> An electric power parameter. </summary>
        ElectricalPower = 124,

        /// <summary> An HVAC transmission (percentage) factor parameter. </summary>
        HVACFactor = 180,

        /// <summary> An electrical demand factor parameter. </summary>
        ElectricalDemandFactor = 186,

        /// <summary> A mass parameter. </summary>
        Mass = 198
    };
}
