/*
 * Plain data holder with a CardType and four settable boolean flags, which keep their default
 * values unless a caller assigns them.
 */
using System;

using Net2Base.DAO;

namespace Net2CSVSyncServerMgr.DAOs
{
    public class CardInfo
    {
        public CardType CardType { get; set; }
        public Boolean IsMifareCard { get; set; }
        public Boolean IsInHexFormat { get; set; }
        public Boolean HasBytesReversed { get; set; }
        public Boolean IsCardTypeEncoded { get; set; }
    }
}
