/*
 * Exception thrown by Mailer.SendOrThrowContent, carrying the failure message of a send.
 */
using System;

namespace App.Mailing
{
    public class MailException : System.Exception
    {
        public MailException() :
            base() { }

        public MailException(String s) :
            base(s) { }
    }
}
