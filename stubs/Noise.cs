// A stand-in for the noise library that PerlinShake calls: 3D gradient (Perlin) noise, scaled to 0..1.
using System;
using System.Linq;

namespace Util
{
    public static class Noise
    {
        /// <summary>
        /// A shuffled 0..255, written twice so that a corner's hash never runs off the end.
        /// </summary>
        private static readonly int[] hashes = shuffled();

        private static int[] shuffled()
        {
            var random = new Random(1);
            int[] order = new int[256];
            for (int i = 0; i < 256; i++)
                order[i] = i;
            for (int i = 255; i > 0; i--)
            {
                int j = random.Next(i + 1);
                (order[i], order[j]) = (order[j], order[i]);
            }
            return order.Concat(order).ToArray();
        }

        public static float GetNoise(double x, double y, double z)
        {
            int cellX = (int)Math.Floor(x) & 255, cellY = (int)Math.Floor(y) & 255, cellZ = (int)Math.Floor(z) & 255;
            x -= Math.Floor(x);
            y -= Math.Floor(y);
            z -= Math.Floor(z);
            // Blends the eight corners' gradients, z last, with weights smooth at the cell's edges.
            double[] alongZ = new double[2];
            for (int k = 0; k < 2; k++)
            {
                double[] alongY = new double[2];
                for (int j = 0; j < 2; j++)
                {
                    int row = hashes[hashes[cellX] + cellY + j] + cellZ + k;
                    int nextRow = hashes[hashes[cellX + 1] + cellY + j] + cellZ + k;
                    alongY[j] = lerp(fade(x), gradient(hashes[row], x, y - j, z - k), gradient(hashes[nextRow], x - 1, y - j, z - k));
                }
                alongZ[k] = lerp(fade(y), alongY[0], alongY[1]);
            }
            return (float)((lerp(fade(z), alongZ[0], alongZ[1]) + 1) / 2);
        }

        private static double fade(double t)
        {
            return t * t * t * (t * (t * 6 - 15) + 10);
        }

        private static double lerp(double t, double a, double b)
        {
            return a + t * (b - a);
        }

        /// <summary>
        /// The dot product of the offset with one of twelve edge directions of a cube, picked by hash.
        /// </summary>
        private static double gradient(int hash, double x, double y, double z)
        {
            int h = hash % 12;
            double u = h < 8 ? x : y, v = h < 4 ? y : z;
            return ((h & 1) == 0 ? u : -u) + ((h & 2) == 0 ? v : -v);
        }
    }
}
