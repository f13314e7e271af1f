/*
 * Holds the plain-text and HTML versions of one mail body and reports which of them are usable.
 * Each check treats whitespace-only text as absent. BestText prefers the plain text, then the
 * HTML, and returns the literal "!EMPTY!" when neither has content.
 */
namespace App.Mailing
{
    public class MailContent
    {
        private string _htmlText;
        private string _plainText;

        public string PlainText
        {
            get { return _plainText; }
            set { _plainText = value; }
        }

        public string HtmlText
        {
            get { return _htmlText; }
            set { _htmlText = value; }
        }

        public bool HasBoth
        {
            get { return !string.IsNullOrWhiteSpace(this.PlainText) && !string.IsNullOrWhiteSpace(this.HtmlText); }
        }

        public bool HasAny
        {
            get { return !string.IsNullOrWhiteSpace(this.PlainText) || !string.IsNullOrWhiteSpace(this.HtmlText); }
        }

        /// <summary>
        /// Mailer hashes this value for throttling and sends it as the body when only one version
        /// exists.
        /// </summary>
        public string BestText
        {
            get
            {
                if (!string.IsNullOrWhiteSpace(this.PlainText)) {
                    return this.PlainText;
                }

                if (!string.IsNullOrWhiteSpace(this.HtmlText)) {
                    return this.HtmlText;
                }

                return "!EMPTY!";
            }
        }
    }
}
