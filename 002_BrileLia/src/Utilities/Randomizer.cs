using System;

namespace BrileLia.Utilities
{
    /// <summary>
    /// One shared random source; the upper bounds are exclusive, as with <see cref="Random"/>.
    /// </summary>
    public static class Randomizer
    {
        private static readonly Random _random = new Random();

        public static int Next(int maxValue)
        {
            lock (_random)
                return _random.Next(maxValue);
        }

        public static int Next(int minValue, int maxValue)
        {
            lock (_random)
                return _random.Next(minValue, maxValue);
        }
    }
}
