/*
 * Generates a random string of the requested length.
 */
namespace Mivatra.Text
{
    internal interface IRandomStringGenerator
    {
        string GenerateRandomString(int length);
    }
}
