/*
 * Describes how one CSV card column maps to a stored card: the target card type plus three format
 * flags for Mifare, hexadecimal text and swapped bytes. The one-argument constructor sets only the
 * card type and leaves all three flags false.
 */
namespace Net2CSVSyncServer.DAOs
{
    using System;
    using Net2Base.DAO;

    public class CsvCardType
    {
        public CardType TargetCardType { get; set; }

        public Boolean IsMifare { get; set; }

        public Boolean HasHexFormat { get; set; }

        public Boolean HasSwappedBytes { get; set; }

        public CsvCardType(CardType targetCardType, Boolean isMifare, Boolean hasHexFormat, Boolean hasSwappedBytes)
        {
            this.TargetCardType = targetCardType;
            this.IsMifare = isMifare;
            this.HasHexFormat = hasHexFormat;
            this.HasSwappedBytes = hasSwappedBytes;

        }

        public CsvCardType(CardType targetCardType) {
            this.TargetCardType = targetCardType;
            this.IsMifare = false;
            this.HasHexFormat = false;
            this.HasSwappedBytes = false;
        }
    }
}
