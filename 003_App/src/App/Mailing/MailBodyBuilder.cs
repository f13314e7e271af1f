/*
 * Turns a list of lines and an optional heading into a MailContent that holds matching plain-text
 * and HTML versions. BuildTextDocument puts each line behind a prefix built from Prefix, and its
 * HTML copy shows the lines in bold between two StringTable fragments. BuildHtmlDocument numbers
 * the lines instead and uses a different pair of fragments. Both put the heading first when it is
 * not blank, and every line placed into HTML is encoded with WebUtility.HtmlEncode.
 */
using System.Collections.Generic;
using System.Net;
using System.Text;
using Localization;

namespace App.Mailing
{
    public class MailBodyBuilder
    {
        #region fields

        private string _prefix;

        #endregion


        #region constructor

        public MailBodyBuilder()
        {
            Prefix = StringTable.CJ();
        }

        #endregion


        #region setter/getter

        public string Prefix
        {
            get { return _prefix; }
            set { _prefix = value; }
        }

        #endregion


        #region methods

        /// <summary>
        /// A null content returns a MailContent with both texts null. Otherwise the HTML copy is
        /// encoded first and only then has each CRLF turned into &lt;br/&gt;, so the inserted tags
        /// are not escaped.
        /// </summary>
        public MailContent CreateHtmlContent(string content)
        {
            var wrapper = new MailContent();
            if (content != null)
            {
                wrapper.PlainText = content;
                wrapper.HtmlText = WebUtility.HtmlEncode(content).Replace("\r\n", "<br/>");
            }

            return wrapper;
        }

        public MailContent BuildTextDocument(ICollection<string> contentList,
                                             string mailHeader = null)
        {
            var wrapper = new MailContent();
            if (!string.IsNullOrWhiteSpace(mailHeader)) {
                wrapper.PlainText = this.CreateTextMailHeader(mailHeader);
                wrapper.HtmlText = this.CreateHtmlMailHeader(mailHeader);
            }

            // Without a heading, PlainText is still null here. Concatenating null with a string
            // yields just the string, so the result starts with the lines. A null contentList
            // throws in the loop.
            wrapper.PlainText = wrapper.PlainText + CreateTextMailFooter(contentList);
            wrapper.HtmlText = wrapper.HtmlText + CreateHtmlMailFooter(contentList);
            return wrapper;
        }

        public MailContent BuildHtmlDocument(ICollection<string> contentList,
                                             string mailHeader = null)
        {
            var wrapper = new MailContent();
            if (!string.IsNullOrWhiteSpace(mailHeader)) {
                wrapper.PlainText = CreateTextMailHeader(mailHeader);
                wrapper.HtmlText = CreateHtmlMailHeader(mailHeader);
            }

            wrapper.PlainText = wrapper.PlainText + CreateTextMailBody(contentList);
            wrapper.HtmlText = wrapper.HtmlText + CreateHtmlMailBody(contentList);
            return wrapper;
        }

        private string CreateTextMailFooter(ICollection<string> contentList)
        {
            // The prefix is formatted once from Prefix and reused for every line, and each line
            // ends with CRLF.
            var linePrefix = string.Format(StringTable.CK(), this.Prefix);
            var builder = new StringBuilder();
            foreach (var s in contentList)
            {
                builder.Append(linePrefix).Append(s).Append("\r\n");
            }

            return builder.ToString();
        }

        private string CreateHtmlMailFooter(ICollection<string> contentList)
        {
            var builder = new StringBuilder();
            builder.Append(StringTable.Ck());
            foreach (var s in contentList)
            {
                builder.Append("<strong>").Append(WebUtility.HtmlEncode(s)).Append("</strong><br/>");
            }
            builder.Append(StringTable.CM());
            return builder.ToString();
        }

        private string CreateTextMailBody(ICollection<string> content)
        {
            // Numbering starts at 1, so three lines are passed to the Cm() format with 1, 2 and 3.
            var index = 1;
            var builder = new StringBuilder();
            foreach (var s in content)
            {
                builder.Append(string.Format(StringTable.Cm(), index++, s));
            }

            return builder.ToString();
        }

        private string CreateHtmlMailBody(ICollection<string> contentList)
        {
            var builder = new StringBuilder();
            builder.Append(StringTable.CN());
            foreach (var s in contentList)
            {
                builder.Append("<strong>").Append(WebUtility.HtmlEncode(s)).Append("</strong><br/>");
            }
            builder.Append(StringTable.Cn());
            return builder.ToString();
        }

        private string CreateTextMailHeader(string h)
        {
            // The underline has one dash per heading character, so "Alerts" becomes "Alerts",
            // CRLF, six dashes, CRLF.
            return h + "\r\n" + new string('-', h.Length) + "\r\n";
        }

        private string CreateHtmlMailHeader(string header)
        {
            // Only the heading text is encoded; the surrounding StringTable fragments go in as
            // they are.
            return StringTable.CO() +
                   StringTable.Co() +
                   WebUtility.HtmlEncode(header) +
                   StringTable.CP() +
                   StringTable.Cp() +
                   "<br/>";
        }

        #endregion
    }
}
