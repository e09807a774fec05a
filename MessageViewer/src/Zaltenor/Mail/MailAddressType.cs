/*
 * Two kinds of mail address, SMTP and Exchange, numbered 0 and 1 by default.
 */
namespace Zaltenor.Mail
{
    public enum MailAddressType { SMTP, Exchange };
}
