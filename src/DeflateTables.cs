using System.IO;

/// <summary>
/// The code length of one symbol of a Huffman code (0 = symbol not used)
/// </summary>
internal struct CodeEntry
{
    internal int Length;
}

/// <summary>
/// Deflate tables (RFC 1951, 3.2.5-3.2.7) and the building of the decoding trees
/// </summary>
internal static class DeflateTables
{
    // Length codes 257..285: base lengths and extra bits
    private static readonly int[] lengthBase = { 3, 4, 5, 6, 7, 8, 9, 10, 11, 13, 15, 17, 19, 23, 27, 31, 35, 43, 51, 59, 67, 83, 99, 115, 131, 163, 195, 227, 258 };
    private static readonly int[] lengthExtra = { 0, 0, 0, 0, 0, 0, 0, 0, 1, 1, 1, 1, 2, 2, 2, 2, 3, 3, 3, 3, 4, 4, 4, 4, 5, 5, 5, 5, 0 };

    // Distance codes 0..29: base distances and extra bits
    internal static readonly int[] DistanceBase = { 1, 2, 3, 4, 5, 7, 9, 13, 17, 25, 33, 49, 65, 97, 129, 193, 257, 385, 513, 769, 1025, 1537, 2049, 3073, 4097, 6145, 8193, 12289, 16385, 24577 };
    internal static readonly int[] DistanceExtra = { 0, 0, 0, 0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 8, 8, 9, 9, 10, 10, 11, 11, 12, 12, 13, 13 };

    // Order in which the code length code lengths are stored
    internal static readonly int[] CodeLengthOrder = { 16, 17, 18, 0, 8, 7, 9, 6, 10, 5, 11, 4, 12, 3, 13, 2, 14, 1, 15 };

    // Decoding trees of the fixed codes
    internal static readonly HuffmanCodes FixedCodes;

    static DeflateTables()
    {
        // Literal/length 0-143: 8 bits, 144-255: 9, 256-279: 7, 280-287: 8; distance 0-31: 5 bits
        int[] lengths = new int[288];
        int[] distances = new int[32];
        for (int i = 0; i < lengths.Length; i++)
        {
            lengths[i] = i < 144 ? 8 : i < 256 ? 9 : i < 280 ? 7 : 8;
        }
        for (int i = 0; i < distances.Length; i++)
        {
            distances[i] = 5;
        }
        FixedCodes = BuildCodes(ToEntries(lengths), ToEntries(distances));
    }

    /// <summary>
    /// Base length and extra bits of a length symbol (257..285)
    /// </summary>
    internal static void GetLengthBase(int symbol, out int baseLength, out int extraBits)
    {
        baseLength = lengthBase[symbol - 257];
        extraBits = lengthExtra[symbol - 257];
    }

    /// <summary>
    /// Code lengths as entries, checked
    /// </summary>
    internal static CodeEntry[] ToEntries(int[] codeLengths)
    {
        CodeEntry[] codes = new CodeEntry[codeLengths.Length];
        for (int i = 0; i < codeLengths.Length; i++)
        {
            codes[i].Length = codeLengths[i];
        }
        return CheckLengths(codes);
    }

    /// <summary>
    /// Checks that the code lengths are 0..15 and do not over-subscribe the code
    /// </summary>
    internal static CodeEntry[] CheckLengths(CodeEntry[] codes)
    {
        int left = 1 << 15;
        foreach (CodeEntry code in codes)
        {
            if (code.Length < 0 || code.Length > 15)
            {
                throw new InvalidDataException("Invalid code length");
            }
            if (code.Length > 0)
            {
                left -= 1 << (15 - code.Length);
            }
        }
        if (left < 0)
        {
            throw new InvalidDataException("Over-subscribed Huffman code");
        }
        return codes;
    }

    /// <summary>
    /// The decoding trees of a dynamic block
    /// </summary>
    internal static HuffmanCodes BuildCodes(CodeEntry[] lengthCodes, CodeEntry[] distanceCodes)
    {
        return new HuffmanCodes { LengthRoot = BuildTree(lengthCodes), DistanceRoot = BuildTree(distanceCodes) };
    }

    /// <summary>
    /// Builds the decoding tree of a canonical Huffman code (first code bit at the root, 0 = Left, 1 = Right)
    /// </summary>
    internal static HuffmanNode BuildTree(CodeEntry[] codes)
    {
        int[] count = new int[16];
        foreach (CodeEntry code in codes)
        {
            count[code.Length]++;
        }
        count[0] = 0;

        int[] next = new int[16];
        for (int bits = 1, value = 0; bits < 16; bits++)
        {
            value = (value + count[bits - 1]) << 1;
            next[bits] = value;
        }

        HuffmanNode root = new HuffmanNode();
        for (int symbol = 0; symbol < codes.Length; symbol++)
        {
            int length = codes[symbol].Length;
            if (length == 0)
            {
                continue;
            }

            int value = next[length]++;
            HuffmanNode node = root;
            for (int bit = length - 1; bit >= 0; bit--)
            {
                if (node.IsLeaf)
                {
                    throw new InvalidDataException("Over-subscribed Huffman code");
                }
                bool right = ((value >> bit) & 1) != 0;
                HuffmanNode child = right ? node.Right : node.Left;
                if (child == null)
                {
                    child = new HuffmanNode();
                    if (right)
                    {
                        node.Right = child;
                    }
                    else
                    {
                        node.Left = child;
                    }
                }
                node = child;
            }

            if (node.IsLeaf || node.Left != null || node.Right != null)
            {
                throw new InvalidDataException("Over-subscribed Huffman code");
            }
            node.IsLeaf = true;
            node.Symbol = (ushort)symbol;
        }
        return root;
    }
}
