/*
 * Stores 238 text constants packed into one byte array and returns each one through its own
 * numbered static accessor. The static constructor creates the cache and transforms every byte of
 * the array in place, using each byte's index, before any member can be used. On its first call,
 * an accessor passes its slot number, byte offset and byte length to DecodeString. DecodeString
 * turns that slice into a UTF-8 string and stores it in the slot, so later calls return the stored
 * string. The slices sit back to back: each accessor's offset is the previous offset plus the
 * previous length.
 */
namespace App.Text
{
    /// <summary>
    /// The class has only static members and no instance fields, so the layout and character-set
    /// settings have no fields to arrange. Because the class is internal, its public accessors can
    /// be reached only from inside the assembly. Every accessor follows the same pattern: read its
    /// slot, and decode only while that slot is null.
    /// </summary>
    [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Auto, CharSet = System.Runtime.InteropServices.CharSet.Auto)]
    internal class StringTable
    {
        /// <summary>
        /// Before the static constructor finishes, this holds the stored bytes; after it finishes,
        /// it holds the transformed bytes. Every first-time decode reads a slice from it. If its
        /// contents change after construction, strings decoded later would not match strings
        /// decoded earlier, because cached slots are never refreshed.
        /// </summary>
        internal static byte[] EncodedData;

        /// <summary>
        /// Has one slot per accessor, with indexes 0 to 237. A null slot means that entry has not
        /// been decoded yet. Slots are filled lazily and never cleared, so each entry normally
        /// costs one UTF-8 decode for the whole life of the process.
        /// </summary>
        internal static string[] StringCache;

        /// <summary>
        /// Slot 0 covers bytes 0 through 16 (start 0, length 17). The ?? operator reaches
        /// DecodeString only while the slot is null, and DecodeString writes the slot, so the
        /// second call returns the cached instance without touching EncodedData.
        /// </summary>
        public static string GetString0() => StringCache[0] ?? DecodeString(0, 0, 17);

        /// <summary>
        /// The offset 17 is 0 + 17, where slot 0's slice ends, which shows the back-to-back
        /// packing. This slice covers bytes 17 through 36.
        /// </summary>
        public static string GetString1() => StringCache[1] ?? DecodeString(1, 17, 20);

        /// <summary>
        /// The offset 37 is 17 + 20. Changing any length shifts where every later slice must begin,
        /// so all the offsets after it would have to be changed together.
        /// </summary>
        public static string GetString2() => StringCache[2] ?? DecodeString(2, 37, 20);

        /// <summary>
        /// This is a two-byte slice, bytes 57 and 58. The string it yields has at most two chars,
        /// and it can have fewer, because UTF-8 byte length and char count need not match.
        /// </summary>
        public static string GetString3() => StringCache[3] ?? DecodeString(3, 57, 2);

        /// <summary>
        /// The offset 59 is 57 + 2. The first argument, 4, must match this accessor's own number.
        /// If two accessors shared an index, whichever ran first would fill the slot, and the other
        /// would then return that text.
        /// </summary>
        public static string GetString4() => StringCache[4] ?? DecodeString(4, 59, 2);

        /// <summary>
        /// At 110 bytes, this is the longest slice near the start: it covers bytes 61 through 170.
        /// That is why the next accessor begins at 171 = 61 + 110.
        /// </summary>
        public static string GetString5() => StringCache[5] ?? DecodeString(5, 61, 110);

        public static string GetString6() => StringCache[6] ?? DecodeString(6, 171, 7);

        public static string GetString7() => StringCache[7] ?? DecodeString(7, 178, 7);

        public static string GetString8() => StringCache[8] ?? DecodeString(8, 185, 9);

        /// <summary>
        /// The slice covers bytes 194 through 227 (length 34). The next offset, 228, confirms there
        /// is no gap and no overlap between neighbouring entries.
        /// </summary>
        public static string GetString9() => StringCache[9] ?? DecodeString(9, 194, 34);

        public static string GetString10() => StringCache[10] ?? DecodeString(10, 228, 22);

        /// <summary>
        /// This slice covers bytes 250 through 270, so it crosses index 256, where the
        /// constructor's byte transform starts over: bytes 256 to 270 were transformed like bytes 0
        /// to 14. The transform depends on a byte's absolute position, so copying these bytes to
        /// another offset without re-encoding them would change the decoded text.
        /// </summary>
        public static string GetString11() => StringCache[11] ?? DecodeString(11, 250, 21);

        /// <summary>
        /// The offset 271 is 250 + 21. This whole slice lies within 256 to 511, the second 256-byte
        /// cycle of the transform.
        /// </summary>
        public static string GetString12() => StringCache[12] ?? DecodeString(12, 271, 16);

        public static string GetString13() => StringCache[13] ?? DecodeString(13, 287, 9);

        public static string GetString14() => StringCache[14] ?? DecodeString(14, 296, 10);

        public static string GetString15() => StringCache[15] ?? DecodeString(15, 306, 9);

        public static string GetString16() => StringCache[16] ?? DecodeString(16, 315, 22);

        public static string GetString17() => StringCache[17] ?? DecodeString(17, 337, 8);

        public static string GetString18() => StringCache[18] ?? DecodeString(18, 345, 21);

        public static string GetString19() => StringCache[19] ?? DecodeString(19, 366, 26);

        /// <summary>
        /// This is a three-byte slice, bytes 392 through 394. The following accessor's offset, 395,
        /// confirms the length.
        /// </summary>
        public static string GetString20() => StringCache[20] ?? DecodeString(20, 392, 3);

        /// <summary>
        /// The slice runs from 395 for 43 bytes and ends at 437. The next entry starts at 438 = 395
        /// + 43.
        /// </summary>
        public static string GetString21() => StringCache[21] ?? DecodeString(21, 395, 43);

        public static string GetString22() => StringCache[22] ?? DecodeString(22, 438, 14);

        public static string GetString23() => StringCache[23] ?? DecodeString(23, 452, 12);

        public static string GetString24() => StringCache[24] ?? DecodeString(24, 464, 16);

        public static string GetString25() => StringCache[25] ?? DecodeString(25, 480, 6);

        public static string GetString26() => StringCache[26] ?? DecodeString(26, 486, 31);

        public static string GetString27() => StringCache[27] ?? DecodeString(27, 517, 14);

        public static string GetString28() => StringCache[28] ?? DecodeString(28, 531, 24);

        public static string GetString29() => StringCache[29] ?? DecodeString(29, 555, 15);

        public static string GetString30() => StringCache[30] ?? DecodeString(30, 570, 9);

        public static string GetString31() => StringCache[31] ?? DecodeString(31, 579, 19);

        public static string GetString32() => StringCache[32] ?? DecodeString(32, 598, 30);

        public static string GetString33() => StringCache[33] ?? DecodeString(33, 628, 19);

        public static string GetString34() => StringCache[34] ?? DecodeString(34, 647, 10);

        public static string GetString35() => StringCache[35] ?? DecodeString(35, 657, 20);

        public static string GetString36() => StringCache[36] ?? DecodeString(36, 677, 9);

        public static string GetString37() => StringCache[37] ?? DecodeString(37, 686, 19);

        public static string GetString38() => StringCache[38] ?? DecodeString(38, 705, 19);

        public static string GetString39() => StringCache[39] ?? DecodeString(39, 724, 32);

        /// <summary>
        /// The slice covers bytes 756 through 775. Because the next entry has length zero, both of
        /// the following accessors pass offset 776.
        /// </summary>
        public static string GetString40() => StringCache[40] ?? DecodeString(40, 756, 20);

        /// <summary>
        /// This entry has length zero. Decoding zero bytes returns an empty string that is not
        /// null, so the slot counts as filled after the first call. The entry uses no bytes, which
        /// is why GetString42 also starts at 776.
        /// </summary>
        public static string GetString41() => StringCache[41] ?? DecodeString(41, 776, 0);

        /// <summary>
        /// The offset 776 repeats the previous accessor's offset, because that entry has length
        /// zero. This slice covers bytes 776 through 785.
        /// </summary>
        public static string GetString42() => StringCache[42] ?? DecodeString(42, 776, 10);

        /// <summary>
        /// The offset 786 is 776 + 10. The pattern holds even across a zero-length entry: an empty
        /// slice moves the running offset by nothing.
        /// </summary>
        public static string GetString43() => StringCache[43] ?? DecodeString(43, 786, 11);

        public static string GetString44() => StringCache[44] ?? DecodeString(44, 797, 14);

        public static string GetString45() => StringCache[45] ?? DecodeString(45, 811, 21);

        public static string GetString46() => StringCache[46] ?? DecodeString(46, 832, 11);

        public static string GetString47() => StringCache[47] ?? DecodeString(47, 843, 6);

        public static string GetString48() => StringCache[48] ?? DecodeString(48, 849, 9);

        public static string GetString49() => StringCache[49] ?? DecodeString(49, 858, 13);

        public static string GetString50() => StringCache[50] ?? DecodeString(50, 871, 11);

        public static string GetString51() => StringCache[51] ?? DecodeString(51, 882, 8);

        public static string GetString52() => StringCache[52] ?? DecodeString(52, 890, 6);

        public static string GetString53() => StringCache[53] ?? DecodeString(53, 896, 12);

        public static string GetString54() => StringCache[54] ?? DecodeString(54, 908, 9);

        public static string GetString55() => StringCache[55] ?? DecodeString(55, 917, 21);

        public static string GetString56() => StringCache[56] ?? DecodeString(56, 938, 13);

        public static string GetString57() => StringCache[57] ?? DecodeString(57, 951, 7);

        public static string GetString58() => StringCache[58] ?? DecodeString(58, 958, 9);

        public static string GetString59() => StringCache[59] ?? DecodeString(59, 967, 24);

        public static string GetString60() => StringCache[60] ?? DecodeString(60, 991, 16);

        public static string GetString61() => StringCache[61] ?? DecodeString(61, 1007, 12);

        public static string GetString62() => StringCache[62] ?? DecodeString(62, 1019, 7);

        public static string GetString63() => StringCache[63] ?? DecodeString(63, 1026, 19);

        public static string GetString64() => StringCache[64] ?? DecodeString(64, 1045, 9);

        public static string GetString65() => StringCache[65] ?? DecodeString(65, 1054, 19);

        public static string GetString66() => StringCache[66] ?? DecodeString(66, 1073, 9);

        public static string GetString67() => StringCache[67] ?? DecodeString(67, 1082, 18);

        public static string GetString68() => StringCache[68] ?? DecodeString(68, 1100, 16);

        public static string GetString69() => StringCache[69] ?? DecodeString(69, 1116, 14);

        public static string GetString70() => StringCache[70] ?? DecodeString(70, 1130, 9);

        public static string GetString71() => StringCache[71] ?? DecodeString(71, 1139, 8);

        public static string GetString72() => StringCache[72] ?? DecodeString(72, 1147, 15);

        /// <summary>
        /// This is a three-byte slice at 1162 through 1164. Like every other entry, it is decoded
        /// on demand, so strings that are never requested are never decoded.
        /// </summary>
        public static string GetString73() => StringCache[73] ?? DecodeString(73, 1162, 3);

        public static string GetString74() => StringCache[74] ?? DecodeString(74, 1165, 25);

        public static string GetString75() => StringCache[75] ?? DecodeString(75, 1190, 21);

        public static string GetString76() => StringCache[76] ?? DecodeString(76, 1211, 30);

        public static string GetString77() => StringCache[77] ?? DecodeString(77, 1241, 14);

        public static string GetString78() => StringCache[78] ?? DecodeString(78, 1255, 11);

        public static string GetString79() => StringCache[79] ?? DecodeString(79, 1266, 13);

        public static string GetString80() => StringCache[80] ?? DecodeString(80, 1279, 19);

        public static string GetString81() => StringCache[81] ?? DecodeString(81, 1298, 7);

        public static string GetString82() => StringCache[82] ?? DecodeString(82, 1305, 9);

        public static string GetString83() => StringCache[83] ?? DecodeString(83, 1314, 13);

        /// <summary>
        /// This is a one-byte slice at 1327. It becomes a single ordinary char only if the
        /// transformed byte is below 0x80. A lone byte of 0x80 or above is not a complete UTF-8
        /// sequence, and the default decoder replaces it with U+FFFD.
        /// </summary>
        public static string GetString84() => StringCache[84] ?? DecodeString(84, 1327, 1);

        /// <summary>
        /// The offset 1328 is 1327 + 1, so the one-byte entry before this one moves the running
        /// offset by exactly one.
        /// </summary>
        public static string GetString85() => StringCache[85] ?? DecodeString(85, 1328, 20);

        /// <summary>
        /// The slice covers bytes 1348 through 1388 (41 bytes). The next offset is 1389 = 1348 +
        /// 41.
        /// </summary>
        public static string GetString86() => StringCache[86] ?? DecodeString(86, 1348, 41);

        public static string GetString87() => StringCache[87] ?? DecodeString(87, 1389, 9);

        public static string GetString88() => StringCache[88] ?? DecodeString(88, 1398, 36);

        public static string GetString89() => StringCache[89] ?? DecodeString(89, 1434, 13);

        /// <summary>
        /// The slice covers 41 bytes from 1447 and ends at 1487. GetString91 resumes at 1488.
        /// </summary>
        public static string GetString90() => StringCache[90] ?? DecodeString(90, 1447, 41);

        public static string GetString91() => StringCache[91] ?? DecodeString(91, 1488, 7);

        public static string GetString92() => StringCache[92] ?? DecodeString(92, 1495, 17);

        public static string GetString93() => StringCache[93] ?? DecodeString(93, 1512, 9);

        public static string GetString94() => StringCache[94] ?? DecodeString(94, 1521, 7);

        public static string GetString95() => StringCache[95] ?? DecodeString(95, 1528, 7);

        public static string GetString96() => StringCache[96] ?? DecodeString(96, 1535, 11);

        public static string GetString97() => StringCache[97] ?? DecodeString(97, 1546, 21);

        public static string GetString98() => StringCache[98] ?? DecodeString(98, 1567, 30);

        public static string GetString99() => StringCache[99] ?? DecodeString(99, 1597, 9);

        /// <summary>
        /// The slice covers bytes 1606 through 1611 (length 6). Short and long entries share the
        /// same array, and only each accessor's own offset and length separate them.
        /// </summary>
        public static string GetString100() => StringCache[100] ?? DecodeString(100, 1606, 6);

        public static string GetString101() => StringCache[101] ?? DecodeString(101, 1612, 10);

        public static string GetString102() => StringCache[102] ?? DecodeString(102, 1622, 7);

        public static string GetString103() => StringCache[103] ?? DecodeString(103, 1629, 15);

        public static string GetString104() => StringCache[104] ?? DecodeString(104, 1644, 15);

        public static string GetString105() => StringCache[105] ?? DecodeString(105, 1659, 14);

        public static string GetString106() => StringCache[106] ?? DecodeString(106, 1673, 9);

        public static string GetString107() => StringCache[107] ?? DecodeString(107, 1682, 9);

        public static string GetString108() => StringCache[108] ?? DecodeString(108, 1691, 7);

        public static string GetString109() => StringCache[109] ?? DecodeString(109, 1698, 11);

        public static string GetString110() => StringCache[110] ?? DecodeString(110, 1709, 11);

        public static string GetString111() => StringCache[111] ?? DecodeString(111, 1720, 9);

        public static string GetString112() => StringCache[112] ?? DecodeString(112, 1729, 7);

        public static string GetString113() => StringCache[113] ?? DecodeString(113, 1736, 7);

        public static string GetString114() => StringCache[114] ?? DecodeString(114, 1743, 5);

        public static string GetString115() => StringCache[115] ?? DecodeString(115, 1748, 6);

        public static string GetString116() => StringCache[116] ?? DecodeString(116, 1754, 12);

        public static string GetString117() => StringCache[117] ?? DecodeString(117, 1766, 16);

        public static string GetString118() => StringCache[118] ?? DecodeString(118, 1782, 11);

        public static string GetString119() => StringCache[119] ?? DecodeString(119, 1793, 15);

        public static string GetString120() => StringCache[120] ?? DecodeString(120, 1808, 12);

        public static string GetString121() => StringCache[121] ?? DecodeString(121, 1820, 21);

        /// <summary>
        /// The slice runs from 1841 for 34 bytes and ends at 1874. It lies between 1792 and 2047,
        /// so it sits inside a single 256-byte transform cycle.
        /// </summary>
        public static string GetString122() => StringCache[122] ?? DecodeString(122, 1841, 34);

        public static string GetString123() => StringCache[123] ?? DecodeString(123, 1875, 19);

        public static string GetString124() => StringCache[124] ?? DecodeString(124, 1894, 32);

        public static string GetString125() => StringCache[125] ?? DecodeString(125, 1926, 22);

        public static string GetString126() => StringCache[126] ?? DecodeString(126, 1948, 26);

        public static string GetString127() => StringCache[127] ?? DecodeString(127, 1974, 9);

        public static string GetString128() => StringCache[128] ?? DecodeString(128, 1983, 6);

        public static string GetString129() => StringCache[129] ?? DecodeString(129, 1989, 5);

        /// <summary>
        /// This is a two-byte slice, bytes 1994 and 1995. The next offset, 1996, matches.
        /// </summary>
        public static string GetString130() => StringCache[130] ?? DecodeString(130, 1994, 2);

        /// <summary>
        /// This slice covers bytes 1996 through 2011, so it crosses 2048, where the byte transform
        /// starts a new 256-byte cycle. That has no effect on decoding, because the constructor has
        /// already transformed every byte.
        /// </summary>
        public static string GetString131() => StringCache[131] ?? DecodeString(131, 1996, 16);

        public static string GetString132() => StringCache[132] ?? DecodeString(132, 2012, 22);

        public static string GetString133() => StringCache[133] ?? DecodeString(133, 2034, 11);

        public static string GetString134() => StringCache[134] ?? DecodeString(134, 2045, 8);

        public static string GetString135() => StringCache[135] ?? DecodeString(135, 2053, 5);

        public static string GetString136() => StringCache[136] ?? DecodeString(136, 2058, 8);

        public static string GetString137() => StringCache[137] ?? DecodeString(137, 2066, 6);

        public static string GetString138() => StringCache[138] ?? DecodeString(138, 2072, 3);

        public static string GetString139() => StringCache[139] ?? DecodeString(139, 2075, 10);

        public static string GetString140() => StringCache[140] ?? DecodeString(140, 2085, 21);

        public static string GetString141() => StringCache[141] ?? DecodeString(141, 2106, 19);

        public static string GetString142() => StringCache[142] ?? DecodeString(142, 2125, 14);

        public static string GetString143() => StringCache[143] ?? DecodeString(143, 2139, 18);

        public static string GetString144() => StringCache[144] ?? DecodeString(144, 2157, 16);

        public static string GetString145() => StringCache[145] ?? DecodeString(145, 2173, 14);

        public static string GetString146() => StringCache[146] ?? DecodeString(146, 2187, 19);

        public static string GetString147() => StringCache[147] ?? DecodeString(147, 2206, 19);

        /// <summary>
        /// At 135 bytes, this is the longest slice: it covers bytes 2225 through 2359. The next
        /// accessor starts at 2360 = 2225 + 135.
        /// </summary>
        public static string GetString148() => StringCache[148] ?? DecodeString(148, 2225, 135);

        /// <summary>
        /// The offset 2360 follows directly from the long entry before it. If that entry's length
        /// were edited without moving this offset, the two slices would overlap or leave a gap.
        /// </summary>
        public static string GetString149() => StringCache[149] ?? DecodeString(149, 2360, 21);

        public static string GetString150() => StringCache[150] ?? DecodeString(150, 2381, 14);

        public static string GetString151() => StringCache[151] ?? DecodeString(151, 2395, 20);

        public static string GetString152() => StringCache[152] ?? DecodeString(152, 2415, 19);

        public static string GetString153() => StringCache[153] ?? DecodeString(153, 2434, 19);

        public static string GetString154() => StringCache[154] ?? DecodeString(154, 2453, 34);

        public static string GetString155() => StringCache[155] ?? DecodeString(155, 2487, 22);

        public static string GetString156() => StringCache[156] ?? DecodeString(156, 2509, 21);

        public static string GetString157() => StringCache[157] ?? DecodeString(157, 2530, 22);

        /// <summary>
        /// This 48-byte slice covers bytes 2552 through 2599. The next entry begins at 2600.
        /// </summary>
        public static string GetString158() => StringCache[158] ?? DecodeString(158, 2552, 48);

        public static string GetString159() => StringCache[159] ?? DecodeString(159, 2600, 21);

        public static string GetString160() => StringCache[160] ?? DecodeString(160, 2621, 21);

        public static string GetString161() => StringCache[161] ?? DecodeString(161, 2642, 21);

        public static string GetString162() => StringCache[162] ?? DecodeString(162, 2663, 23);

        public static string GetString163() => StringCache[163] ?? DecodeString(163, 2686, 15);

        /// <summary>
        /// This 42-byte slice covers bytes 2701 through 2742. GetString165 follows at 2743.
        /// </summary>
        public static string GetString164() => StringCache[164] ?? DecodeString(164, 2701, 42);

        public static string GetString165() => StringCache[165] ?? DecodeString(165, 2743, 6);

        public static string GetString166() => StringCache[166] ?? DecodeString(166, 2749, 19);

        public static string GetString167() => StringCache[167] ?? DecodeString(167, 2768, 5);

        public static string GetString168() => StringCache[168] ?? DecodeString(168, 2773, 18);

        /// <summary>
        /// This is a four-byte slice at 2791 through 2794. The decoded string has between one and
        /// four chars if the bytes form valid UTF-8.
        /// </summary>
        public static string GetString169() => StringCache[169] ?? DecodeString(169, 2791, 4);

        public static string GetString170() => StringCache[170] ?? DecodeString(170, 2795, 6);

        public static string GetString171() => StringCache[171] ?? DecodeString(171, 2801, 16);

        public static string GetString172() => StringCache[172] ?? DecodeString(172, 2817, 9);

        public static string GetString173() => StringCache[173] ?? DecodeString(173, 2826, 15);

        public static string GetString174() => StringCache[174] ?? DecodeString(174, 2841, 4);

        public static string GetString175() => StringCache[175] ?? DecodeString(175, 2845, 19);

        public static string GetString176() => StringCache[176] ?? DecodeString(176, 2864, 19);

        public static string GetString177() => StringCache[177] ?? DecodeString(177, 2883, 12);

        public static string GetString178() => StringCache[178] ?? DecodeString(178, 2895, 11);

        public static string GetString179() => StringCache[179] ?? DecodeString(179, 2906, 26);

        public static string GetString180() => StringCache[180] ?? DecodeString(180, 2932, 31);

        public static string GetString181() => StringCache[181] ?? DecodeString(181, 2963, 23);

        public static string GetString182() => StringCache[182] ?? DecodeString(182, 2986, 30);

        public static string GetString183() => StringCache[183] ?? DecodeString(183, 3016, 10);

        /// <summary>
        /// This 59-byte slice covers bytes 3026 through 3084. It crosses 3072, where another
        /// 256-byte cycle of the transform begins.
        /// </summary>
        public static string GetString184() => StringCache[184] ?? DecodeString(184, 3026, 59);

        public static string GetString185() => StringCache[185] ?? DecodeString(185, 3085, 15);

        /// <summary>
        /// This 56-byte slice covers bytes 3100 through 3155. The next offset is 3156 = 3100 + 56.
        /// </summary>
        public static string GetString186() => StringCache[186] ?? DecodeString(186, 3100, 56);

        public static string GetString187() => StringCache[187] ?? DecodeString(187, 3156, 18);

        public static string GetString188() => StringCache[188] ?? DecodeString(188, 3174, 17);

        public static string GetString189() => StringCache[189] ?? DecodeString(189, 3191, 22);

        public static string GetString190() => StringCache[190] ?? DecodeString(190, 3213, 34);

        public static string GetString191() => StringCache[191] ?? DecodeString(191, 3247, 25);

        public static string GetString192() => StringCache[192] ?? DecodeString(192, 3272, 16);

        public static string GetString193() => StringCache[193] ?? DecodeString(193, 3288, 23);

        public static string GetString194() => StringCache[194] ?? DecodeString(194, 3311, 11);

        /// <summary>
        /// This 47-byte slice covers bytes 3322 through 3368. The next entry starts at 3369.
        /// </summary>
        public static string GetString195() => StringCache[195] ?? DecodeString(195, 3322, 47);

        public static string GetString196() => StringCache[196] ?? DecodeString(196, 3369, 16);

        public static string GetString197() => StringCache[197] ?? DecodeString(197, 3385, 18);

        public static string GetString198() => StringCache[198] ?? DecodeString(198, 3403, 13);

        public static string GetString199() => StringCache[199] ?? DecodeString(199, 3416, 15);

        public static string GetString200() => StringCache[200] ?? DecodeString(200, 3431, 21);

        public static string GetString201() => StringCache[201] ?? DecodeString(201, 3452, 24);

        public static string GetString202() => StringCache[202] ?? DecodeString(202, 3476, 19);

        public static string GetString203() => StringCache[203] ?? DecodeString(203, 3495, 20);

        public static string GetString204() => StringCache[204] ?? DecodeString(204, 3515, 16);

        public static string GetString205() => StringCache[205] ?? DecodeString(205, 3531, 20);

        /// <summary>
        /// This four-byte slice covers bytes 3551 through 3554. The offset 3555 for the next
        /// accessor follows from it.
        /// </summary>
        public static string GetString206() => StringCache[206] ?? DecodeString(206, 3551, 4);

        public static string GetString207() => StringCache[207] ?? DecodeString(207, 3555, 12);

        public static string GetString208() => StringCache[208] ?? DecodeString(208, 3567, 6);

        public static string GetString209() => StringCache[209] ?? DecodeString(209, 3573, 11);

        public static string GetString210() => StringCache[210] ?? DecodeString(210, 3584, 6);

        public static string GetString211() => StringCache[211] ?? DecodeString(211, 3590, 17);

        public static string GetString212() => StringCache[212] ?? DecodeString(212, 3607, 16);

        public static string GetString213() => StringCache[213] ?? DecodeString(213, 3623, 25);

        public static string GetString214() => StringCache[214] ?? DecodeString(214, 3648, 20);

        public static string GetString215() => StringCache[215] ?? DecodeString(215, 3668, 5);

        /// <summary>
        /// This two-byte slice is bytes 3673 and 3674. The next accessor begins at 3675.
        /// </summary>
        public static string GetString216() => StringCache[216] ?? DecodeString(216, 3673, 2);

        public static string GetString217() => StringCache[217] ?? DecodeString(217, 3675, 5);

        /// <summary>
        /// This 95-byte slice covers bytes 3680 through 3774. It is one of the longest entries, yet
        /// it is still decoded only on its first request.
        /// </summary>
        public static string GetString218() => StringCache[218] ?? DecodeString(218, 3680, 95);

        /// <summary>
        /// The offset 3775 is 3680 + 95. This slice runs for 40 bytes and ends at 3814.
        /// </summary>
        public static string GetString219() => StringCache[219] ?? DecodeString(219, 3775, 40);

        /// <summary>
        /// This 78-byte slice covers bytes 3815 through 3892. It crosses 3840, another reset point
        /// of the index-based transform.
        /// </summary>
        public static string GetString220() => StringCache[220] ?? DecodeString(220, 3815, 78);

        /// <summary>
        /// This 62-byte slice covers bytes 3893 through 3954. GetString222 continues at 3955.
        /// </summary>
        public static string GetString221() => StringCache[221] ?? DecodeString(221, 3893, 62);

        /// <summary>
        /// This three-byte slice covers bytes 3955 through 3957. The next offset, 3958, matches.
        /// </summary>
        public static string GetString222() => StringCache[222] ?? DecodeString(222, 3955, 3);

        public static string GetString223() => StringCache[223] ?? DecodeString(223, 3958, 15);

        /// <summary>
        /// This 43-byte slice covers bytes 3973 through 4015. The next entry starts at 4016 = 3973
        /// + 43.
        /// </summary>
        public static string GetString224() => StringCache[224] ?? DecodeString(224, 3973, 43);

        public static string GetString225() => StringCache[225] ?? DecodeString(225, 4016, 34);

        public static string GetString226() => StringCache[226] ?? DecodeString(226, 4050, 7);

        public static string GetString227() => StringCache[227] ?? DecodeString(227, 4057, 13);

        public static string GetString228() => StringCache[228] ?? DecodeString(228, 4070, 10);

        public static string GetString229() => StringCache[229] ?? DecodeString(229, 4080, 12);

        public static string GetString230() => StringCache[230] ?? DecodeString(230, 4092, 10);

        public static string GetString231() => StringCache[231] ?? DecodeString(231, 4102, 9);

        public static string GetString232() => StringCache[232] ?? DecodeString(232, 4111, 10);

        /// <summary>
        /// This 30-byte slice covers bytes 4121 through 4150. It lies inside the 4096 to 4351 cycle
        /// of the transform.
        /// </summary>
        public static string GetString233() => StringCache[233] ?? DecodeString(233, 4121, 30);

        public static string GetString234() => StringCache[234] ?? DecodeString(234, 4151, 18);

        public static string GetString235() => StringCache[235] ?? DecodeString(235, 4169, 18);

        public static string GetString236() => StringCache[236] ?? DecodeString(236, 4187, 15);

        /// <summary>
        /// This last entry covers bytes 4202 through 4222. For it to decode, EncodedData must hold
        /// at least 4223 bytes; otherwise Encoding.GetString throws ArgumentOutOfRangeException on
        /// the first call.
        /// </summary>
        public static string GetString237() => StringCache[237] ?? DecodeString(237, 4202, 21);

        /// <summary>
        /// Decodes one slice and stores the result. The index must be a valid slot (0 to 237), and
        /// start plus length must not run past the end of EncodedData. The method itself checks
        /// neither; any error comes from the array access or from Encoding.GetString.
        /// </summary>
        private static string DecodeString(int index, int start, int length)
        {
            // Reads only the requested byte range. Encoding.UTF8 replaces invalid or incomplete
            // sequences with U+FFFD instead of throwing, so a slice boundary that splits a
            // multi-byte character produces replacement chars rather than an error.
            string result = global::System.Text.Encoding.UTF8.GetString(EncodedData, start, length);
            // The slot is written before the return, so the next call to the same accessor finds a
            // non-null value and skips decoding. If two threads reach an empty slot at the same
            // time, each decodes and stores a string with the same content, and the later write
            // replaces the earlier one.
            StringCache[index] = result;
            // Returns the same reference that was just stored, so the first caller gets the
            // instance later calls will read, unless another thread overwrites the slot in
            // between.
            return result;
        }

        /// <summary>
        /// The runtime runs this once, before any static member of the class is first used, so
        /// every accessor sees the cache and the transformed bytes. If this constructor throws,
        /// every later access to the class fails with TypeInitializationException.
        /// </summary>
        static StringTable()
        {
            // Allocates 238 slots, matching the accessor indexes 0 through 237. Adding an accessor
            // with index 238 or higher would require a larger array; otherwise the first call
            // throws IndexOutOfRangeException.
            StringCache = new string[238];
            // These are the values as stored; they are not text until the loop below has rewritten
            // them. Each value was encoded for its exact position, so inserting or removing an
            // element shifts the transform for every later byte.
            EncodedData = new byte[] { 228, 206, 220, 155, 237, 252, 250, 254, 219, 205, 195, 242, 195, 213, 210, 192, 200, 245, 221, 205,
                140, 159, 255, 238, 228, 147, 227, 200, 216, 212, 148, 230, 239, 249, 254, 236, 252, 193, 233, 249,
                176, 192, 211, 215, 213, 254, 234, 230, 201, 254, 234, 239, 251, 237, 209, 250, 224, 190, 243, 190,
                245, 195, 252, 252, 153, 203, 159, 128, 128, 139, 131, 154, 145, 195, 136, 128, 149, 199, 150, 128,
                155, 152, 144, 156, 154, 223, 149, 137, 129, 211, 157, 144, 142, 158, 153, 128, 167, 235, 187, 160,
                180, 170, 237, 225, 226, 147, 172, 164, 167, 180, 161, 229, 169, 186, 174, 188, 254, 166, 179, 168,
                160, 243, 163, 180, 162, 163, 189, 187, 77, 88, 8, 72, 64, 75, 12, 78, 77, 77, 84, 64,
                69, 83, 4, 108, 84, 79, 87, 120, 93, 92, 89, 78, 65, 19, 81, 83, 89, 66, 64, 21,
                126, 99, 97, 122, 46, 102, 127, 126, 119, 102, 46, 86, 103, 117, 106, 108, 116, 124, 91, 120,
                114, 118, 126, 111, 123, 127, 114, 125, 94, 114, 117, 113, 15, 25, 43, 26, 24, 79, 80, 64,
                92, 67, 46, 4, 18, 85, 68, 4, 25, 24, 29, 10, 13, 95, 16, 24, 4, 22, 28, 81,
                4, 18, 24, 20, 62, 34, 39, 39, 41, 45, 52, 12, 33, 32, 37, 50, 53, 11, 33, 51,
                63, 55, 16, 56, 48, 59, 48, 52, 60, 52, 17, 50, 53, 50, 39, 38, 138, 199, 205, 223,
                203, 195, 140, 197, 195, 205, 196, 205, 207, 201, 195, 213, 212, 215, 251, 202, 200, 251, 217, 205,
                252, 214, 196, 131, 242, 210, 196, 197, 228, 231, 219, 234, 252, 224, 224, 225, 242, 237, 236, 194,
                233, 233, 240, 224, 244, 239, 244, 251, 242, 209, 249, 233, 160, 210, 220, 223, 243, 227, 166, 181,
                139, 136, 139, 140, 157, 156, 204, 129, 135, 149, 133, 141, 198, 137, 133, 136, 159, 151, 154, 149,
                189, 140, 138, 188, 190, 176, 163, 167, 214, 150, 151, 150, 175, 184, 187, 233, 162, 170, 186, 168,
                174, 227, 174, 160, 171, 162, 135, 182, 172, 154, 148, 141, 177, 146, 169, 177, 166, 186, 160, 189,
                179, 153, 177, 161, 24, 106, 100, 121, 79, 65, 73, 65, 82, 77, 76, 12, 115, 84, 65, 5,
                78, 83, 93, 25, 90, 90, 76, 92, 64, 71, 93, 84, 88, 67, 20, 91, 107, 102, 109, 41,
                104, 125, 99, 96, 34, 119, 104, 100, 38, 68, 87, 83, 58, 125, 113, 117, 123, 50, 127, 127,
                106, 93, 117, 101, 36, 86, 120, 91, 11, 6, 13, 26, 2, 13, 0, 46, 17, 21, 33, 13,
                40, 6, 9, 0, 57, 8, 14, 89, 31, 28, 31, 24, 1, 0, 80, 29, 19, 1, 17, 25,
                40, 63, 38, 8, 42, 43, 15, 62, 52, 2, 44, 21, 41, 10, 49, 41, 46, 50, 40, 53,
                59, 17, 57, 41, 96, 18, 60, 3, 51, 59, 53, 33, 195, 196, 198, 252, 237, 200, 206, 213,
                230, 198, 208, 233, 199, 201, 192, 201, 211, 213, 223, 250, 205, 201, 253, 241, 230, 220, 227, 216,
                216, 208, 216, 208, 196, 238, 252, 187, 207, 195, 220, 236, 236, 230, 236, 226, 228, 255, 202, 224,
                238, 169, 222, 245, 250, 209, 253, 240, 247, 224, 252, 243, 250, 212, 231, 227, 172, 135, 140, 170,
                157, 153, 204, 137, 135, 147, 129, 147, 146, 138, 129, 139, 142, 219, 150, 152, 147, 154, 191, 142,
                132, 178, 156, 165, 153, 164, 157, 155, 173, 167, 173, 135, 171, 187, 254, 139, 174, 167, 146, 164,
                170, 166, 176, 172, 181, 181, 141, 154, 154, 186, 172, 188, 160, 167, 189, 180, 184, 163, 244, 189,
                75, 69, 76, 69, 71, 65, 75, 65, 64, 79, 100, 68, 86, 105, 69, 72, 95, 117, 93, 77,
                12, 31, 88, 88, 66, 82, 66, 69, 91, 82, 90, 65, 42, 101, 105, 100, 107, 99, 110, 97,
                65, 112, 118, 69, 99, 119, 71, 86, 76, 59, 124, 124, 110, 126, 110, 105, 127, 118, 126, 101,
                54, 121, 117, 120, 15, 7, 10, 5, 45, 28, 26, 41, 7, 19, 46, 0, 11, 2, 44, 0,
                27, 31, 29, 11, 61, 12, 10, 93, 78, 94, 78, 81, 56, 18, 0, 71, 106, 47, 45, 57,
                47, 61, 56, 32, 39, 45, 52, 97, 52, 34, 40, 36, 46, 50, 55, 55, 29, 44, 42, 25,
                55, 35, 4, 62, 24, 50, 32, 103, 238, 206, 216, 249, 207, 193, 201, 193, 246, 198, 216, 213,
                218, 141, 138, 209, 194, 207, 212, 208, 221, 218, 210, 222, 215, 157, 196, 201, 194, 228, 209, 217,
                239, 232, 252, 169, 194, 230, 239, 232, 236, 224, 229, 205, 239, 228, 225, 235, 249, 254, 184, 177,
                180, 177, 254, 244, 252, 186, 236, 187, 184, 245, 253, 251, 134, 130, 139, 140, 128, 140, 137, 195,
                128, 138, 142, 145, 135, 137, 129, 137, 203, 156, 138, 150, 139, 143, 190, 146, 138, 198, 208, 189,
                159, 148, 145, 155, 169, 174, 232, 157, 183, 191, 169, 191, 160, 183, 149, 173, 178, 174, 169, 164,
                174, 190, 141, 181, 170, 182, 177, 188, 166, 182, 162, 179, 162, 135, 166, 186, 122, 89, 71, 79,
                75, 92, 95, 68, 77, 77, 65, 77, 65, 85, 75, 80, 74, 121, 87, 65, 10, 31, 125, 77,
                66, 95, 89, 82, 87, 67, 93, 90, 100, 43, 126, 108, 124, 124, 101, 98, 108, 35, 108, 99,
                106, 70, 116, 117, 76, 126, 106, 106, 119, 112, 114, 44, 60, 35, 62, 33, 56, 39, 115, 103,
                5, 30, 24, 43, 1, 23, 95, 77, 33, 22, 18, 19, 3, 9, 16, 69, 54, 18, 27, 28,
                16, 28, 25, 93, 33, 7, 17, 5, 3, 4, 84, 25, 40, 39, 4, 32, 45, 42, 34, 46,
                39, 16, 52, 32, 50, 50, 55, 11, 53, 47, 120, 21, 55, 60, 57, 51, 49, 54, 52, 61,
                55, 53, 49, 57, 155, 154, 233, 217, 222, 195, 197, 206, 195, 215, 201, 206, 200, 135, 232, 204,
                217, 222, 214, 218, 219, 216, 206, 210, 199, 195, 242, 222, 206, 134, 148, 230, 243, 248, 252, 236,
                227, 175, 197, 233, 231, 237, 244, 232, 224, 238, 225, 247, 186, 235, 250, 225, 219, 231, 236, 242,
                224, 231, 228, 243, 197, 238, 231, 225, 143, 134, 161, 141, 139, 129, 152, 132, 132, 138, 133, 147,
                132, 147, 138, 176, 138, 151, 151, 152, 154, 179, 149, 158, 151, 157, 147, 148, 191, 154, 132, 154,
                184, 191, 232, 165, 167, 172, 169, 163, 161, 166, 167, 179, 169, 178, 180, 135, 181, 163, 234, 249,
                146, 182, 191, 184, 188, 176, 181, 146, 165, 161, 152, 188, 73, 78, 70, 74, 75, 127, 77, 67,
                71, 79, 67, 27, 122, 102, 72, 73, 121, 85, 77, 95, 77, 31, 85, 78, 18, 125, 127, 101,
                22, 78, 81, 65, 42, 120, 109, 125, 47, 46, 79, 108, 112, 103, 32, 104, 117, 39, 106, 106,
                110, 59, 121, 106, 109, 118, 123, 115, 119, 119, 49, 65, 122, 114, 117, 102, 15, 75, 27, 12,
                2, 10, 15, 25, 66, 23, 8, 4, 70, 21, 13, 2, 18, 15, 88, 31, 17, 19, 24, 24,
                0, 3, 30, 29, 53, 4, 2, 38, 47, 63, 60, 32, 32, 40, 63, 61, 44, 47, 19, 36,
                50, 51, 45, 43, 61, 40, 63, 59, 29, 44, 42, 13, 32, 60, 32, 52, 36, 35, 45, 22,
                249, 253, 136, 207, 199, 195, 201, 141, 210, 209, 207, 209, 195, 213, 208, 204, 223, 200, 212, 219,
                210, 252, 212, 220, 192, 208, 216, 208, 196, 214, 215, 193, 239, 249, 252, 235, 205, 224, 225, 224,
                231, 237, 244, 194, 238, 230, 246, 166, 249, 249, 224, 212, 255, 230, 223, 242, 252, 231, 241, 248,
                248, 197, 241, 248, 139, 153, 131, 154, 173, 188, 186, 205, 132, 138, 140, 132, 149, 199, 137, 132,
                131, 219, 155, 150, 144, 139, 157, 148, 156, 211, 215, 146, 153, 154, 153, 144, 164, 191, 187, 230,
                188, 170, 161, 172, 176, 168, 179, 230, 252, 171, 166, 169, 136, 190, 181, 184, 172, 180, 159, 178,
                191, 190, 181, 191, 162, 248, 166, 176, 71, 74, 90, 66, 14, 67, 69, 67, 71, 80, 0, 82,
                82, 70, 86, 81, 73, 27, 79, 80, 74, 87, 28, 92, 8, 19, 83, 83, 78, 96, 93, 65,
                98, 67, 109, 104, 106, 106, 126, 89, 106, 102, 32, 103, 111, 117, 119, 113, 58, 119, 113, 119,
                123, 63, 127, 114, 124, 103, 113, 120, 120, 100, 52, 97, 2, 14, 72, 10, 1, 3, 25, 0,
                12, 67, 14, 0, 11, 2, 23, 95, 29, 25, 0, 63, 23, 19, 25, 62, 33, 37, 80, 23,
                31, 27, 17, 85, 38, 36, 43, 40, 58, 38, 35, 35, 50, 33, 56, 3, 52, 40, 51, 54,
                63, 47, 58, 33, 14, 62, 40, 53, 62, 49, 60, 1, 55, 35, 60, 0, 248, 229, 136, 134,
                142, 255, 205, 217, 202, 153, 199, 195, 222, 233, 193, 209, 205, 212, 202, 210, 253, 205, 217, 217,
                215, 221, 196, 216, 215, 219, 199, 251, 239, 255, 255, 230, 252, 228, 172, 238, 240, 230, 228, 228,
                232, 243, 237, 228, 246, 232, 184, 177, 241, 239, 232, 244, 253, 253, 241, 253, 191, 240, 246, 237,
                190, 130, 133, 128, 128, 136, 184, 132, 143, 138, 142, 134, 138, 133, 136, 182, 159, 152, 151, 151,
                154, 140, 143, 152, 145, 156, 158, 149, 133, 153, 129, 152, 152, 174, 169, 173, 135, 161, 184, 168,
                176, 181, 161, 173, 170, 165, 168, 151, 191, 186, 188, 144, 176, 171, 185, 175, 164, 178, 188, 131,
                179, 182, 176, 245, 67, 69, 92, 76, 92, 89, 77, 65, 24, 87, 66, 89, 98, 72, 73, 68,
                83, 85, 84, 91, 82, 123, 83, 80, 83, 90, 94, 117, 89, 90, 85, 92, 100, 49, 124, 107,
                118, 95, 109, 126, 113, 116, 111, 115, 98, 107, 102, 105, 74, 122, 107, 106, 105, 112, 110, 121,
                66, 114, 99, 98, 97, 120, 102, 113, 80, 31, 10, 17, 59, 28, 9, 31, 14, 1, 12, 52,
                21, 2, 22, 48, 9, 30, 10, 67, 18, 29, 16, 53, 22, 1, 51, 34, 32, 87, 7, 16,
                62, 63, 33, 39, 41, 60, 15, 62, 52, 16, 37, 53, 50, 46, 42, 34, 41, 11, 57, 55,
                59, 51, 48, 63, 62, 16, 49, 35, 50, 3, 45, 37, 207, 229, 205, 221, 156, 143, 239, 204,
                208, 199, 128, 213, 223, 215, 193, 159, 217, 217, 192, 250, 223, 205, 216, 233, 203, 195, 213, 194,
                213, 213, 204, 240, 242, 251, 237, 234, 250, 205, 245, 249, 231, 240, 211, 246, 231, 247, 244, 224,
                254, 216, 249, 235, 250, 191, 242, 232, 255, 241, 245, 227, 182, 245, 237, 225, 143, 152, 200, 132,
                155, 156, 152, 205, 128, 134, 192, 146, 145, 134, 148, 149, 159, 159, 194, 154, 156, 135, 185, 133,
                130, 150, 147, 133, 190, 146, 140, 187, 191, 166, 170, 172, 188, 188, 143, 172, 176, 167, 179, 225,
                167, 181, 161, 229, 179, 181, 248, 177, 187, 167, 189, 185, 183, 176, 185, 188, 183, 187, 244, 179,
                69, 89, 69, 72, 90, 21, 79, 79, 90, 102, 88, 81, 67, 68, 80, 104, 83, 93, 89, 75,
                91, 124, 93, 79, 86, 125, 95, 66, 117, 68, 66, 21, 105, 100, 102, 125, 111, 102, 98, 126,
                34, 78, 105, 103, 103, 117, 97, 37, 121, 122, 106, 125, 109, 37, 126, 105, 124, 80, 113, 127,
                117, 114, 120, 86, 11, 5, 11, 12, 2, 13, 24, 3, 45, 8, 47, 42, 37, 6, 22, 1,
                90, 18, 22, 31, 17, 13, 17, 28, 6, 26, 31, 31, 48, 27, 27, 20, 62, 34, 38, 46,
                13, 46, 62, 41, 11, 45, 38, 46, 17, 46, 42, 33, 53, 44, 52, 59, 50, 14, 41, 56,
                33, 39, 57, 62, 56, 35, 54, 26, 218, 223, 193, 198, 192, 205, 216, 195, 236, 204, 225, 207,
                200, 210, 200, 192, 223, 201, 218, 205, 208, 230, 217, 206, 235, 214, 195, 210, 212, 207, 251, 197,
                254, 226, 231, 231, 253, 201, 224, 226, 227, 247, 233, 239, 225, 200, 244, 241, 243, 244, 246, 234,
                201, 246, 242, 249, 253, 228, 214, 253, 249, 246, 224, 252, 132, 140, 177, 140, 157, 161, 131, 186,
                139, 141, 132, 142, 145, 161, 136, 138, 155, 143, 145, 151, 153, 168, 149, 147, 150, 156, 135, 129,
                152, 155, 167, 133, 175, 168, 161, 168, 162, 156, 169, 185, 182, 170, 174, 166, 181, 160, 166, 189,
                137, 186, 190, 188, 170, 166, 145, 184, 179, 160, 165, 163, 179, 132, 181, 179, 79, 95, 81, 9,
                67, 74, 77, 94, 87, 81, 69, 79, 83, 67, 105, 68, 66, 110, 75, 92, 76, 76, 104, 82,
                96, 86, 93, 94, 64, 82, 88, 87, 102, 70, 105, 113, 91, 124, 105, 127, 113, 87, 111, 83,
                99, 106, 107, 115, 127, 86, 121, 97, 119, 114, 105, 112, 50, 114, 113, 127, 98, 118, 120, 53,
                13, 14, 10, 27, 27, 6, 7, 8, 16, 16, 64, 5, 7, 19, 68, 8, 27, 28, 88, 14,
                17, 13, 24, 24, 28, 83, 6, 20, 4, 0, 29, 31, 46, 46, 58, 45, 110, 59, 37, 39,
                38, 38, 46, 50, 102, 47, 33, 49, 122, 45, 61, 43, 41, 58, 46, 54, 55, 61, 112, 39,
                55, 57, 116, 48, 207, 197, 136, 234, 253, 249, 140, 207, 199, 208, 212, 192, 200, 195, 158, 133,
                146, 193, 221, 205, 158, 208, 204, 157, 159, 130, 144, 208, 218, 196, 148, 208, 248, 171, 239, 236,
                235, 225, 172, 255, 231, 240, 244, 243, 239, 228, 240, 236, 255, 232, 184, 227, 247, 245, 242, 180,
                245, 241, 232, 213, 243, 231, 245, 231, 158, 134, 141, 135, 154, 167, 141, 131, 134, 143, 137, 143,
                129, 132, 134, 157, 190, 158, 136, 152, 140, 139, 145, 152, 156, 135, 131, 157, 148, 155, 176, 144,
                172, 170, 189, 165, 186, 139, 169, 189, 163, 177, 180, 172, 163, 169, 176, 129, 191, 189, 185, 172,
                178, 171, 252, 185, 183, 163, 177, 163, 162, 186, 177, 187, 94, 17, 75, 75, 86, 102, 75, 67,
                77, 81, 69, 101, 67, 87, 69, 87, 78, 86, 93, 87, 74, 118, 91, 83, 93, 65, 85, 17,
                87, 81, 64, 80, 120, 43, 97, 103, 103, 123, 101, 108, 110, 35, 118, 96, 106, 114, 97, 37,
                115, 104, 56, 106, 123, 107, 38, 122, 112, 107, 92, 120, 117, 114, 122, 118, 15, 27, 4, 8,
                26, 10, 63, 5, 3, 17, 9, 15, 1, 43, 13, 6, 31, 21, 27, 28, 94, 15, 16, 28,
                6, 22, 80, 2, 30, 22, 6, 28, 36, 44, 43, 43, 54, 3, 37, 46, 39, 45, 35, 36,
                54, 43, 37, 49, 63, 8, 48, 56, 44, 54, 50, 58, 19, 115, 60, 56, 53, 50, 58, 54,
                207, 139, 216, 197, 207, 219, 201, 141, 207, 194, 217, 129, 196, 194, 132, 214, 210, 218, 202, 220,
                218, 159, 222, 196, 146, 222, 197, 221, 194, 222, 196, 217, 239, 171, 253, 250, 235, 253, 255, 183,
                225, 225, 248, 197, 227, 225, 229, 240, 246, 239, 217, 250, 253, 250, 239, 238, 222, 246, 230, 244,
                250, 251, 246, 249, 174, 142, 142, 136, 155, 131, 152, 172, 129, 128, 133, 146, 149, 171, 129, 147,
                159, 151, 188, 156, 152, 158, 137, 145, 134, 211, 145, 146, 149, 146, 135, 134, 234, 167, 173, 191,
                171, 163, 246, 174, 160, 187, 147, 184, 168, 164, 133, 166, 185, 190, 171, 170, 146, 186, 170, 184,
                190, 160, 159, 191, 181, 178, 179, 183, 82, 111, 77, 79, 79, 90, 64, 89, 100, 79, 65, 70,
                85, 99, 65, 67, 91, 78, 84, 77, 30, 73, 93, 81, 71, 86, 67, 17, 80, 88, 70, 21,
                127, 101, 101, 104, 126, 127, 105, 105, 34, 97, 111, 110, 106, 98, 101, 107, 58, 125, 113, 124,
                114, 123, 111, 109, 115, 125, 117, 125, 36, 101, 118, 84, 4, 31, 1, 57, 15, 28, 31, 15,
                3, 0, 11, 39, 7, 11, 23, 0, 60, 26, 20, 10, 27, 13, 30, 60, 28, 7, 25, 33,
                23, 4, 7, 23, 43, 40, 35, 29, 60, 58, 41, 25, 48, 54, 37, 49, 39, 41, 33, 41,
                105, 41, 58, 24, 50, 62, 46, 48, 7, 32, 53, 35, 16, 54, 56, 38, 207, 229, 193, 204,
                218, 143, 219, 204, 195, 209, 210, 195, 231, 203, 197, 215, 215, 238, 203, 220, 204, 235, 206, 200,
                215, 228, 209, 208, 196, 219, 214, 217, 203, 229, 252, 224, 222, 238, 255, 254, 224, 226, 227, 234,
                211, 244, 225, 247, 219, 245, 236, 240, 179, 239, 253, 238, 225, 241, 241, 242, 253, 183, 225, 230,
                143, 153, 210, 133, 140, 131, 173, 129, 131, 145, 141, 180, 149, 130, 150, 164, 150, 154, 138, 148,
                222, 138, 143, 152, 128, 201, 151, 147, 142, 163, 145, 152, 186, 138, 171, 170, 171, 188, 191, 129,
                167, 181, 165, 173, 142, 166, 170, 161, 182, 178, 182, 190, 138, 186, 177, 173, 189, 161, 177, 163,
                175, 247, 149, 182, 73, 78, 91, 90, 14, 67, 73, 91, 71, 79, 0, 73, 71, 73, 64, 73,
                83, 85, 95, 90, 92, 71, 125, 81, 94, 92, 71, 101, 83, 90, 68, 116, 105, 104, 109, 122,
                66, 106, 122, 104, 110, 112, 73, 102, 104, 104, 118, 96, 58, 111, 125, 116, 110, 112, 110, 124,
                96, 106, 48, 112, 117, 116, 113, 102, 25, 75, 4, 12, 24, 10, 0, 30, 5, 1, 24, 51,
                3, 10, 11, 19, 31, 31, 48, 24, 16, 27, 16, 20, 28, 20, 80, 30, 16, 87, 1, 6,
                47, 57, 59, 105, 57, 39, 35, 109, 35, 49, 37, 97, 40, 40, 100, 41, 53, 53, 63, 60,
                44, 127, 44, 47, 55, 32, 53, 63, 34, 119, 61, 59, 138, 223, 192, 204, 142, 236, 255, 251,
                130, 197, 201, 205, 195, 213, 198, 231, 219, 201, 246, 214, 202, 239, 206, 216, 193, 214, 222, 197,
                244, 214, 198, 149, 254, 227, 225, 250, 174, 250, 255, 232, 240, 163, 225, 239, 226, 167, 233, 234,
                236, 254, 184, 241, 247, 242, 179, 245, 247, 225, 176, 229, 249, 183, 245, 181, 153, 142, 152, 136,
                156, 142, 152, 136, 194, 135, 133, 145, 135, 149, 144, 136, 159, 149, 140, 195, 140, 157, 174, 152,
                159, 156, 134, 148, 184, 152, 128, 165, 184, 174, 187, 172, 160, 187, 158, 168, 175, 172, 182, 164,
                230, 161, 182, 170, 183, 251, 150, 188, 170, 237, 230, 186, 176, 171, 146, 176, 164, 165, 177, 177,
                110, 66, 91, 72, 76, 67, 73, 73, 119, 80, 69, 83, 85, 116, 65, 73, 95, 88, 76, 25,
                74, 87, 89, 29, 80, 82, 66, 67, 83, 83, 20, 64, 121, 110, 122, 122, 46, 107, 105, 125,
                99, 113, 116, 108, 99, 105, 112, 102, 120, 89, 121, 107, 108, 122, 120, 89, 123, 96, 113, 115,
                122, 114, 112, 64, 25, 14, 26, 26, 42, 10, 28, 30, 14, 1, 12, 35, 7, 21, 22, 0,
                30, 46, 11, 28, 12, 59, 25, 13, 48, 18, 2, 3, 19, 19, 84, 0, 57, 46, 58, 105,
                42, 42, 60, 44, 48, 55, 45, 36, 40, 51, 126, 34, 56, 35, 28, 48, 45, 62, 62, 49,
                55, 55, 24, 48, 56, 51, 56, 60, 196, 204, 136, 198, 200, 143, 239, 254, 244, 131, 213, 210,
                195, 213, 215, 133, 205, 210, 204, 209, 158, 222, 156, 154, 214, 218, 195, 208, 212, 219, 209, 209,
                173, 171, 233, 234, 237, 224, 249, 227, 246, 241, 226, 200, 225, 233, 235, 247, 255, 223, 241, 234,
                255, 253, 240, 248, 246, 218, 247, 255, 249, 229, 241, 181, 158, 131, 129, 154, 206, 156, 152, 140,
                150, 134, 218, 147, 132, 165, 133, 151, 190, 146, 139, 152, 156, 147, 153, 153, 128, 145, 160, 132,
                132, 144, 145, 177, 163, 184, 169, 171, 162, 170, 168, 170, 160, 187, 130, 160, 180, 181, 161, 161,
                136, 190, 181, 182, 168, 186, 184, 136, 161, 182, 162, 162, 181, 181, 150, 180, 88, 89, 77, 77,
                124, 74, 65, 66, 84, 70, 68, 116, 85, 66, 86, 86, 126, 94, 72, 74, 82, 93, 80, 127,
                83, 65, 66, 84, 82, 115, 81, 69, 107, 121, 124, 100, 107, 97, 120, 97, 96, 111, 72, 101,
                116, 84, 116, 96, 121, 114, 121, 117, 77, 122, 104, 105, 123, 125, 119, 66, 102, 114, 119, 124,
                11, 7, 72, 26, 11, 27, 24, 4, 12, 4, 19, 50, 22, 2, 7, 12, 27, 23, 43, 28,
                10, 11, 21, 19, 21, 0, 32, 16, 24, 18, 24, 54, 100, 8, 37, 45, 43, 35, 41, 57,
                39, 28, 114, 117, 62, 117, 112, 32, 34, 43, 55, 43, 42, 58, 36, 45, 61, 33, 36, 14,
                62, 62, 51, 61, 204, 196, 196, 205, 203, 221, 203, 204, 208, 193, 193, 198, 195, 248, 198, 204,
                212, 228, 138, 141, 198, 141, 136, 212, 220, 192, 213, 195, 194, 232, 198, 218, 253, 212, 186, 189,
                246, 189, 184, 228, 236, 240, 229, 243, 242, 216, 246, 234, 237, 196, 252, 240, 237, 254, 254, 241,
                247, 247, 207, 163, 162, 239, 166, 161, 164, 142, 156, 219, 173, 188, 186, 190, 155, 141, 131, 178,
                131, 149, 146, 128, 136, 164, 154, 142, 155, 145, 209, 184, 188, 157, 156, 159, 154, 218, 186, 185,
                153, 142, 132, 140, 141, 155, 236, 140, 161, 160, 165, 178, 181, 139, 161, 179, 191, 183, 150, 184,
                179, 186, 252, 155, 128, 156, 157, 241, 151, 180, 183, 176, 89, 88, 100, 76, 88, 74, 64, 94,
                2, 116, 104, 100, 116, 98, 4, 100, 89, 88, 93, 74, 77, 115, 89, 75, 87, 95, 121, 117,
                22, 11, 20, 4, 58, 59, 56, 57, 62, 63, 44, 66, 80, 71, 69, 83, 38, 69, 93, 37,
                91, 120, 123, 124, 109, 108, 80, 120, 100, 118, 124, 95, 119, 122, 113, 80, 24, 25, 7, 27,
                78, 9, 9, 25, 1, 11, 9, 15, 1, 71, 42, 0, 14, 73, 88, 56, 29, 28, 25, 14,
                1, 83, 28, 20, 0, 18, 24, 85, 36, 42, 37, 44, 61, 117, 108, 8, 48, 49, 47, 51,
                102, 33, 33, 49, 57, 51, 49, 55, 57, 127, 18, 56, 38, 97, 112, 16, 53, 52, 49, 38,
                217, 139, 196, 204, 216, 202, 192, 222, 152, 131, 229, 207, 197, 200, 209, 203, 206, 222, 202, 220,
                218, 159, 213, 209, 222, 214, 215, 208, 218, 151, 213, 214, 233, 238, 251, 250, 174, 227, 233, 251,
                231, 239, 160, 229, 227, 225, 237, 235, 243, 239, 241, 246, 240, 204, 217, 209, 215, 208, 196, 177,
                210, 242, 228, 244, 152, 159, 133, 140, 128, 155, 162, 140, 143, 134, 192, 167, 180, 168, 169, 197,
                190, 158, 136, 152, 140, 139, 145, 152, 156, 135, 131, 209, 185, 165, 176, 176, 152, 235, 138, 144,
                238, 139, 169, 189, 163, 177, 180, 172, 163, 169, 176, 139, 187, 182, 189, 186, 173, 169, 179, 173,
                183, 189, 150, 184, 186, 178, 144, 188, 75, 71, 71, 78, 31, 108, 95, 91, 2, 69, 73, 77,
                67, 84, 4, 13, 16, 21, 91, 74, 72, 22, 64, 23, 28, 80, 67, 71, 74, 118, 88, 89,
                42, 109, 97, 101, 107, 124, 44, 37, 40, 45, 42, 40, 122, 45, 42, 47, 74, 119, 125, 120,
                109, 122, 48, 61, 97, 118, 124, 116, 117, 99, 52, 116, 4, 75, 13, 17, 15, 2, 28, 1,
                7, 67, 3, 18, 16, 71, 2, 12, 22, 30, 8, 23, 18, 50, 29, 20, 28, 20, 18, 9,
                53, 4, 2, 54, 37, 37, 60, 44, 32, 59, 60, 35, 46, 7, 37, 53, 39, 46, 40, 54,
                60, 55, 40, 26, 45, 41, 20, 56, 51, 55, 53, 35, 58, 53, 56, 22, 217, 221, 238, 192,
                194, 202, 239, 254, 244, 131, 230, 200, 202, 194, 158, 199, 206, 213, 247, 201, 219, 209, 255, 206,
                196, 252, 192, 212, 216, 151, 209, 208, 228, 171, 254, 230, 225, 253, 238, 232, 231, 239, 228, 161,
                197, 212, 210, 165, 248, 254, 235, 237, 255, 241, 248, 222, 193, 197, 176, 242, 249, 251, 225, 248,
                132, 203, 133, 136, 158, 159, 133, 131, 133, 160, 147, 151, 177, 142, 144, 141, 178, 158, 153, 157,
                155, 141, 172, 156, 156, 150, 156, 190, 134, 146, 154, 213, 153, 170, 165, 185, 162, 170, 236, 142,
                145, 149, 131, 178, 176, 144, 173, 177, 178, 180, 173, 173, 150, 186, 189, 185, 183, 161, 128, 176,
                184, 178, 184 };
            // Visits each element exactly once. Each new value depends only on that byte's old
            // value and its index, so the visiting order does not matter.
            for (int i = 0; i < EncodedData.Length; i++)
            {
                // The cast to byte keeps only the low 8 bits, so only i mod 256 matters. For
                // example, index 256 is transformed like index 0, using 0xAA alone, and index 257
                // like index 1. XOR undoes itself, so running this loop a second time would
                // restore the stored values; it must run once and only once.
                EncodedData[i] = (byte)(EncodedData[i] ^ i ^ 0xAA);
            }
        }
    }
}
