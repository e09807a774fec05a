/*
 * Holds a list of MailAddress objects and turns it into a display string or a packed string and
 * back. ToString joins each address's display text with ", ". PackToString joins packed addresses
 * with '|', and UnpackFromString splits on '|' again. For example, two addresses pack to
 * "A~a@x~SMTP|B~b@y~SMTP".
 */
namespace Zaltenor.Mail
{
   using System;
   using System.Collections.Generic;

   public class MailAddresses : List<MailAddress>
   {
      public MailAddresses()
         : base()
         {

         }

      public override string ToString()
      {
         string output = String.Empty;
         foreach (MailAddress addr in this)
         {
            if (!String.IsNullOrEmpty(output))
            {
               output += ", ";
            }

            output += addr.ToString();
         }

         return output;
      }

      public string PackToString()
      {
         string output = String.Empty;
         foreach (MailAddress addr in this)
         {
            if (!String.IsNullOrEmpty(output))
            {
               output += "|";
            }

            output += addr.PackToString();
         }

         return output;
      }

      public static MailAddresses UnpackFromString(string addresses)
      {
         MailAddresses list = new MailAddresses();
         string[] address = addresses.Split('|');
         foreach (string addr in address)
         {
            MailAddress obj = MailAddress.UnpackFromString(addr);
            // Pieces without exactly three '~' fields are dropped, so an empty input string yields
            // an empty list.
            if (obj != null)
            {
               list.Add(obj);
            }
         }

         return list;
      }
   }
}
