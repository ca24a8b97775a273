/*
 * Builds strings of a requested length by picking each character uniformly from a caller-supplied
 * alphabet of at least two characters. One clock-seeded Random is shared by every instance.
 */
using System;
using System.Text;

namespace Mivatra.Text
{
    internal class RandomStringGenerator : IRandomStringGenerator
    {
        static readonly Random Random = new Random((int)DateTime.Now.Ticks);

        private readonly char[] chars;

        public RandomStringGenerator(char[] chars)
        {
            if (chars == null)
                throw new ArgumentNullException(nameof(chars));
            if (chars.Length < 2)
                throw new ArgumentException($"{nameof(chars)} must contain at least 2 characters", nameof(chars));

            // The caller's array is kept by reference, so later changes to it change the
            // characters produced.
            this.chars = chars;
        }

        public string GenerateRandomString(int length)
        {
            var stringBuilder = new StringBuilder();
            // A length of zero or less skips the loop and returns an empty string.
            while (stringBuilder.Length < length)
            {
                var index = Random.Next(chars.Length);
                var ch = chars[index];
                stringBuilder.Append(ch);
            }

            return stringBuilder.ToString();
        }
    }
}
