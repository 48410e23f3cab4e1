/*
 * Compares byte arrays by content so they can serve as keys, with null equal only to null.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace GameEngineMTG
{

    public class ByteArrayComparer : IEqualityComparer<byte[]>
    {
        public bool Equals(byte[] a, byte[] b)
        {
            if (a == null || b == null)
                return a == b;
            return a.SequenceEqual(b);
        }

        public int GetHashCode(byte[] x)
        {
            if (x == null)
            {
                throw new ArgumentNullException();
            }
            int result = 0;
            for (int i = 0; i < x.Length; i++)
            {
                // Bytes rotate through shifts of 0, 8, 16 and 24 bits, so {1, 2} hashes to 1 ^ 512
                // = 513.
                result ^= x[i] << ((3 & i) << 3);
            }
            return result;
        }
    }
}
