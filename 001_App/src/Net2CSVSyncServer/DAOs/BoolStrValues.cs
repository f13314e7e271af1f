/*
 * Holds two process-wide, replaceable lists of text tokens, one read as true values and one as
 * false values.
 */
namespace Net2CSVSyncServer.DAOs
{
    using System;
    using System.Collections.Generic;

    public static class BoolStrValues
    {
        public static List<String> TrueValues { get; set; } = new List<string>() { "WAAR" , "TRUE", "1", "T", "YES", "JA" };
        public static List<String> FalseValues { get; set; } = new List<String>() { "ONWAAR", "FALSE", "0", "F", "NO", "NEE", "NOT" };
    }
}
