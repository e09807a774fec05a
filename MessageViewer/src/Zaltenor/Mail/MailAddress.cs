namespace Zaltenor.Mail
{
   using System;

   public class MailAddress
   {
      private string _name;
      private string _address;
      private MailAddressType _type;

      public MailAddress()
      {
         _name = null;
         _address = null;
         // New instances default to SMTP.
         _type = MailAddressType.SMTP;
      }

      public MailAddress(string name, string address, MailAddressType type)
      {
         _name = name;
         _address = address;
         _type = type;
      }

      #region Property Helpers

      public string Name
      {
         get
         {
            return _name;
         }
         set
         {
            _name = value;
         }
      }

      public string Address
      {
         get
         {
            return _address;
         }
         set
         {
            _address = value;
         }
      }

      public MailAddressType Type
      {
         get
         {
            return _type;
         }
         set
         {
            _type = value;
         }
      }

      #endregion

      public override string ToString()
      {
         string output;

         // only add the name if it exists AND it does not equal the address
         if (String.IsNullOrEmpty(_name) || String.Compare(_name, _address) == 0)
         {
            output = _address;
         }
         else
         {
            output = _name;

            // for SMTP type, add < and > characters around the address
            if (Type == MailAddressType.SMTP && !String.IsNullOrEmpty(_address))
            {
               output += " <" + _address + ">";
            }
         }

         return output;
      }

      public static string PackToString(string name, string address, MailAddressType type)
      {
         return name + "~" + address + "~" + type.ToString();
      }

      public string PackToString()
      {
         return PackToString(Name, Address, Type);
      }

      /// <summary>
      /// Needs exactly three '~'-separated fields, as PackToString joins them, or null is returned; a
      /// type that fails to parse falls back to SMTP.
      /// </summary>
      public static MailAddress UnpackFromString(string address)
      {
         string[] addr = address.Split('~');
         if (addr.Length != 3)
         {
            return null;
         }

         MailAddressType addrType = MailAddressType.SMTP;
         try { addrType = (MailAddressType)Enum.Parse(typeof(MailAddressType), addr[2]); }
         catch { }

         return new MailAddress(addr[0], addr[1], addrType);
      }
   }
}
