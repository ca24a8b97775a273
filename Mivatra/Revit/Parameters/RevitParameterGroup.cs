/*
 * Parameter groups numbered from one. Zero is Invalid, which is also the default value of the
 * enum.
 */
namespace Mivatra.Revit.Parameters
{
    internal enum RevitParameterGroup
    {
        Invalid = 0,
        IdentityData = 1,
        Data = 2,
        MechanicalFlow = 3,
        Mechanical = 4,
        Electrical = 5,
        Dimensions = 6,
        MaterialsAndFinishes = 7
    };
}
