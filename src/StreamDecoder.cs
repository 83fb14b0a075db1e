using System.Collections;
using System.IO;

class StreamDecoder
{
    private Hashtable DecodeTable;

    public StreamDecoder()
    {
        this.DecodeTable = new Hashtable();
        this.DecodeTable.Add(ResourceAccessor.GetInt(0), ResourceAccessor.GetInt(0));
        this.DecodeTable.Add(ResourceAccessor.GetInt(1), ResourceAccessor.GetInt(1));
        this.DecodeTable.Add(ResourceAccessor.GetInt(4), ResourceAccessor.GetInt(4));
        this.DecodeTable.Add(ResourceAccessor.GetInt(9), ResourceAccessor.GetInt(9));
        this.DecodeTable.Add(ResourceAccessor.GetInt(10), ResourceAccessor.GetInt(10));
        this.DecodeTable.Add(ResourceAccessor.GetInt(15), ResourceAccessor.GetInt(15));
        this.DecodeTable.Add(ResourceAccessor.GetInt(17), ResourceAccessor.GetInt(17));
        this.DecodeTable.Add(ResourceAccessor.GetInt(18), ResourceAccessor.GetInt(18));
        this.DecodeTable.Add(ResourceAccessor.GetInt(14), ResourceAccessor.GetInt(14));
        this.DecodeTable.Add(ResourceAccessor.GetInt(19), ResourceAccessor.GetInt(19));
        this.DecodeTable.Add(ResourceAccessor.GetInt(20), ResourceAccessor.GetInt(20));
        this.DecodeTable.Add(ResourceAccessor.GetInt(21), ResourceAccessor.GetInt(21));
        this.DecodeTable.Add(ResourceAccessor.GetInt(22), ResourceAccessor.GetInt(22));
        this.DecodeTable.Add(ResourceAccessor.GetInt(23), ResourceAccessor.GetInt(23));
        this.DecodeTable.Add(ResourceAccessor.GetInt(24), ResourceAccessor.GetInt(24));
        this.DecodeTable.Add(ResourceAccessor.GetInt(25), ResourceAccessor.GetInt(25));
        this.DecodeTable.Add(ResourceAccessor.GetInt(26), ResourceAccessor.GetInt(26));
        this.DecodeTable.Add(ResourceAccessor.GetInt(12), ResourceAccessor.GetInt(12));
        this.DecodeTable.Add(ResourceAccessor.GetInt(27), ResourceAccessor.GetInt(27));
        this.DecodeTable.Add(ResourceAccessor.GetInt(28), ResourceAccessor.GetInt(28));
        this.DecodeTable.Add(ResourceAccessor.GetInt(29), ResourceAccessor.GetInt(30));
        this.DecodeTable.Add(ResourceAccessor.GetInt(31), ResourceAccessor.GetInt(32));
        this.DecodeTable.Add(ResourceAccessor.GetInt(33), ResourceAccessor.GetInt(34));
        this.DecodeTable.Add(ResourceAccessor.GetInt(35), ResourceAccessor.GetInt(36));
        this.DecodeTable.Add(ResourceAccessor.GetInt(37), ResourceAccessor.GetInt(38));
        this.DecodeTable.Add(ResourceAccessor.GetInt(39), ResourceAccessor.GetInt(40));
        this.DecodeTable.Add(ResourceAccessor.GetInt(41), ResourceAccessor.GetInt(42));
        this.DecodeTable.Add(ResourceAccessor.GetInt(43), ResourceAccessor.GetInt(44));
        this.DecodeTable.Add(ResourceAccessor.GetInt(38), ResourceAccessor.GetInt(45));
        this.DecodeTable.Add(ResourceAccessor.GetInt(46), ResourceAccessor.GetInt(47));
        this.DecodeTable.Add(ResourceAccessor.GetInt(48), ResourceAccessor.GetInt(7));
        this.DecodeTable.Add(ResourceAccessor.GetInt(49), ResourceAccessor.GetInt(39));
        this.DecodeTable.Add(ResourceAccessor.GetInt(50), ResourceAccessor.GetInt(51));
        this.DecodeTable.Add(ResourceAccessor.GetInt(52), ResourceAccessor.GetInt(53));
        this.DecodeTable.Add(ResourceAccessor.GetInt(40), ResourceAccessor.GetInt(54));
        this.DecodeTable.Add(ResourceAccessor.GetInt(55), ResourceAccessor.GetInt(46));
        this.DecodeTable.Add(ResourceAccessor.GetInt(53), ResourceAccessor.GetInt(56));
        this.DecodeTable.Add(ResourceAccessor.GetInt(57), ResourceAccessor.GetInt(58));
        this.DecodeTable.Add(ResourceAccessor.GetInt(59), ResourceAccessor.GetInt(60));
        this.DecodeTable.Add(ResourceAccessor.GetInt(61), ResourceAccessor.GetInt(62));
        this.DecodeTable.Add(ResourceAccessor.GetInt(44), ResourceAccessor.GetInt(63));
        this.DecodeTable.Add(ResourceAccessor.GetInt(62), ResourceAccessor.GetInt(64));
        this.DecodeTable.Add(ResourceAccessor.GetInt(65), ResourceAccessor.GetInt(66));
        this.DecodeTable.Add(ResourceAccessor.GetInt(67), ResourceAccessor.GetInt(68));
        this.DecodeTable.Add(ResourceAccessor.GetInt(45), ResourceAccessor.GetInt(59));
        this.DecodeTable.Add(ResourceAccessor.GetInt(58), ResourceAccessor.GetInt(69));
        this.DecodeTable.Add(ResourceAccessor.GetInt(60), ResourceAccessor.GetInt(70));
        this.DecodeTable.Add(ResourceAccessor.GetInt(71), ResourceAccessor.GetInt(72));
        this.DecodeTable.Add(ResourceAccessor.GetInt(64), ResourceAccessor.GetInt(73));
        this.DecodeTable.Add(ResourceAccessor.GetInt(72), ResourceAccessor.GetInt(74));
        this.DecodeTable.Add(ResourceAccessor.GetInt(75), ResourceAccessor.GetInt(76));
        this.DecodeTable.Add(ResourceAccessor.GetInt(77), ResourceAccessor.GetInt(78));
        this.DecodeTable.Add(ResourceAccessor.GetInt(79), ResourceAccessor.GetInt(80));
        this.DecodeTable.Add(ResourceAccessor.GetInt(81), ResourceAccessor.GetInt(29));
        this.DecodeTable.Add(ResourceAccessor.GetInt(80), ResourceAccessor.GetInt(55));
        this.DecodeTable.Add(ResourceAccessor.GetInt(82), ResourceAccessor.GetInt(77));
        this.DecodeTable.Add(ResourceAccessor.GetInt(66), ResourceAccessor.GetInt(48));
        this.DecodeTable.Add(ResourceAccessor.GetInt(83), ResourceAccessor.GetInt(84));
        this.DecodeTable.Add(ResourceAccessor.GetInt(85), ResourceAccessor.GetInt(16));
        this.DecodeTable.Add(ResourceAccessor.GetInt(86), ResourceAccessor.GetInt(49));
        this.DecodeTable.Add(ResourceAccessor.GetInt(87), ResourceAccessor.GetInt(31));
        this.DecodeTable.Add(ResourceAccessor.GetInt(88), ResourceAccessor.GetInt(89));
        this.DecodeTable.Add(ResourceAccessor.GetInt(90), ResourceAccessor.GetInt(65));
        this.DecodeTable.Add(ResourceAccessor.GetInt(68), ResourceAccessor.GetInt(91));
        this.DecodeTable.Add(ResourceAccessor.GetInt(92), ResourceAccessor.GetInt(93));
        this.DecodeTable.Add(ResourceAccessor.GetInt(94), ResourceAccessor.GetInt(90));
        this.DecodeTable.Add(ResourceAccessor.GetInt(95), ResourceAccessor.GetInt(75));
        this.DecodeTable.Add(ResourceAccessor.GetInt(96), ResourceAccessor.GetInt(97));
        this.DecodeTable.Add(ResourceAccessor.GetInt(98), ResourceAccessor.GetInt(99));
        this.DecodeTable.Add(ResourceAccessor.GetInt(100), ResourceAccessor.GetInt(101));
        this.DecodeTable.Add(ResourceAccessor.GetInt(102), ResourceAccessor.GetInt(103));
        this.DecodeTable.Add(ResourceAccessor.GetInt(99), ResourceAccessor.GetInt(104));
        this.DecodeTable.Add(ResourceAccessor.GetInt(73), ResourceAccessor.GetInt(83));
        this.DecodeTable.Add(ResourceAccessor.GetInt(105), ResourceAccessor.GetInt(106));
        this.DecodeTable.Add(ResourceAccessor.GetInt(56), ResourceAccessor.GetInt(41));
        this.DecodeTable.Add(ResourceAccessor.GetInt(36), ResourceAccessor.GetInt(107));
        this.DecodeTable.Add(ResourceAccessor.GetInt(108), ResourceAccessor.GetInt(109));
        this.DecodeTable.Add(ResourceAccessor.GetInt(42), ResourceAccessor.GetInt(110));
        this.DecodeTable.Add(ResourceAccessor.GetInt(111), ResourceAccessor.GetInt(81));
        this.DecodeTable.Add(ResourceAccessor.GetInt(70), ResourceAccessor.GetInt(112));
        this.DecodeTable.Add(ResourceAccessor.GetInt(109), ResourceAccessor.GetInt(113));
        this.DecodeTable.Add(ResourceAccessor.GetInt(30), ResourceAccessor.GetInt(114));
        this.DecodeTable.Add(ResourceAccessor.GetInt(115), ResourceAccessor.GetInt(116));
        this.DecodeTable.Add(ResourceAccessor.GetInt(110), ResourceAccessor.GetInt(117));
        this.DecodeTable.Add(ResourceAccessor.GetInt(118), ResourceAccessor.GetInt(119));
        this.DecodeTable.Add(ResourceAccessor.GetInt(120), ResourceAccessor.GetInt(33));
        this.DecodeTable.Add(ResourceAccessor.GetInt(51), ResourceAccessor.GetInt(121));
        this.DecodeTable.Add(ResourceAccessor.GetInt(121), ResourceAccessor.GetInt(71));
        this.DecodeTable.Add(ResourceAccessor.GetInt(107), ResourceAccessor.GetInt(82));
        this.DecodeTable.Add(ResourceAccessor.GetInt(101), ResourceAccessor.GetInt(85));
        this.DecodeTable.Add(ResourceAccessor.GetInt(74), ResourceAccessor.GetInt(122));
        this.DecodeTable.Add(ResourceAccessor.GetInt(93), ResourceAccessor.GetInt(50));
        this.DecodeTable.Add(ResourceAccessor.GetInt(106), ResourceAccessor.GetInt(67));
        this.DecodeTable.Add(ResourceAccessor.GetInt(119), ResourceAccessor.GetInt(95));
        this.DecodeTable.Add(ResourceAccessor.GetInt(123), ResourceAccessor.GetInt(100));
        this.DecodeTable.Add(ResourceAccessor.GetInt(84), ResourceAccessor.GetInt(123));
        this.DecodeTable.Add(ResourceAccessor.GetInt(124), ResourceAccessor.GetInt(125));
        this.DecodeTable.Add(ResourceAccessor.GetInt(103), ResourceAccessor.GetInt(98));
        this.DecodeTable.Add(ResourceAccessor.GetInt(114), ResourceAccessor.GetInt(57));
        this.DecodeTable.Add(ResourceAccessor.GetInt(126), ResourceAccessor.GetInt(111));
        this.DecodeTable.Add(ResourceAccessor.GetInt(34), ResourceAccessor.GetInt(61));
        this.DecodeTable.Add(ResourceAccessor.GetInt(16), ResourceAccessor.GetInt(92));
        this.DecodeTable.Add(ResourceAccessor.GetInt(32), ResourceAccessor.GetInt(115));
        this.DecodeTable.Add(ResourceAccessor.GetInt(69), ResourceAccessor.GetInt(35));
        this.DecodeTable.Add(ResourceAccessor.GetInt(54), ResourceAccessor.GetInt(105));
        this.DecodeTable.Add(ResourceAccessor.GetInt(7), ResourceAccessor.GetInt(79));
        this.DecodeTable.Add(ResourceAccessor.GetInt(91), ResourceAccessor.GetInt(118));
        this.DecodeTable.Add(ResourceAccessor.GetInt(97), ResourceAccessor.GetInt(127));
        this.DecodeTable.Add(ResourceAccessor.GetInt(122), ResourceAccessor.GetInt(126));
        this.DecodeTable.Add(ResourceAccessor.GetInt(117), ResourceAccessor.GetInt(108));
        this.DecodeTable.Add(ResourceAccessor.GetInt(127), ResourceAccessor.GetInt(87));
        this.DecodeTable.Add(ResourceAccessor.GetInt(112), ResourceAccessor.GetInt(37));
        this.DecodeTable.Add(ResourceAccessor.GetInt(104), ResourceAccessor.GetInt(96));
        this.DecodeTable.Add(ResourceAccessor.GetInt(63), ResourceAccessor.GetInt(43));
        this.DecodeTable.Add(ResourceAccessor.GetInt(113), ResourceAccessor.GetInt(88));
        this.DecodeTable.Add(ResourceAccessor.GetInt(125), ResourceAccessor.GetInt(94));
        this.DecodeTable.Add(ResourceAccessor.GetInt(47), ResourceAccessor.GetInt(52));
        this.DecodeTable.Add(ResourceAccessor.GetInt(89), ResourceAccessor.GetInt(102));
        this.DecodeTable.Add(ResourceAccessor.GetInt(78), ResourceAccessor.GetInt(120));
        this.DecodeTable.Add(ResourceAccessor.GetInt(116), ResourceAccessor.GetInt(124));
        this.DecodeTable.Add(ResourceAccessor.GetInt(76), ResourceAccessor.GetInt(86));
        this.DecodeTable.Add(ResourceAccessor.GetInt(128), ResourceAccessor.GetInt(128));
        this.DecodeTable.Add(ResourceAccessor.GetInt(129), ResourceAccessor.GetInt(129));
        this.DecodeTable.Add(ResourceAccessor.GetInt(130), ResourceAccessor.GetInt(130));
        this.DecodeTable.Add(ResourceAccessor.GetInt(131), ResourceAccessor.GetInt(131));
        this.DecodeTable.Add(ResourceAccessor.GetInt(132), ResourceAccessor.GetInt(132));
        this.DecodeTable.Add(ResourceAccessor.GetInt(133), ResourceAccessor.GetInt(133));
        this.DecodeTable.Add(ResourceAccessor.GetInt(134), ResourceAccessor.GetInt(134));
    }

    public void DecodeStream(Stream e, Stream s)
    {
        int count = ResourceAccessor.GetInt(0);
        long length = e.Length;
        for (long position = ResourceAccessor.GetInt(0); position < length; position += ResourceAccessor.GetInt(1))
        {
            string str1 = this.DecodeTable[e.ReadByte()].ToString();
            s.WriteByte(byte.Parse(str1));
            count += ResourceAccessor.GetInt(1);
            if (count % ResourceAccessor.GetInt(25) == 0)
            {
                position += ResourceAccessor.GetInt(20);
                e.Seek(position + ResourceAccessor.GetInt(1), SeekOrigin.Begin);
            }
            else if (count == ResourceAccessor.GetInt(125))
            {
                position += ResourceAccessor.GetInt(27);
                e.Seek(position + ResourceAccessor.GetInt(1), SeekOrigin.Begin);
            }
            else if (count == ResourceAccessor.GetInt(13))
            {
                position += ResourceAccessor.GetInt(39);
                e.Seek(position + ResourceAccessor.GetInt(1), SeekOrigin.Begin);
            }
        }
        s.Position = ResourceAccessor.GetInt(0);
    }
}
