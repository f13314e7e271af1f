namespace Net2Base.DAO
{
    /// <summary>
    /// A card or licence plate of a user.
    /// </summary>
    public class PaxtonCard
    {
        public PaxtonCard(string cardNumber, CardType cardType)
        {
            CardNumber = cardNumber;
            CardType = cardType;
        }

        public string CardNumber { get; private set; }

        public CardType CardType { get; private set; }

        /// <summary>
        /// Same number and same type.
        /// </summary>
        public bool EqualsExact(PaxtonCard other)
        {
            return other != null && other.CardNumber == CardNumber && other.CardType == CardType;
        }

        public override string ToString()
        {
            return CardNumber;
        }
    }
}
