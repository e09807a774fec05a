/*
 * Turns the process arguments into settings on Context and then hands control to Context's
 * lifecycle. Init must come first: it parses, reports any parse failure through Watcher.ShowCrash
 * and rethrows it, then hooks Context's post-init event before starting Context. That handler
 * applies the body format, opens the chosen file and, in print mode, prints and closes. Run and
 * Done only forward to Context.
 */
namespace MessageViewer
{
   using System;
   using System.IO;

   public static class CommandLine
   {
      /// <summary>
      /// Set by _Parse; stays null when no file argument is given and no saved last-mail file
      /// exists.
      /// </summary>
      private static string _file;
      private static string[] _args;

      static CommandLine()
      {
      }

      public static void Init(string[] args)
      {
         _args = args;

         try
         {
            _Parse();
         }
         catch (Exception ex)
         {
            Watcher.ShowCrash(ex);
            throw;
         }

         // Subscribed before Context.Init so the handler is in place if Init raises the event.
         Context.EventPostInit += new EventHandler(_Context_EventPostInit);
         Context.Init();
      }

      public static void Run()
      {
         Context.Run();
      }

      public static void Done()
      {
         Context.Done();
      }

      #region Property Helpers

      public static string File
      {
         get
         {
            return _file;
         }
      }

      #endregion

      private static void _Context_EventPostInit(object sender, EventArgs e)
      {
         // Copied onto the form before any file is opened, so the message shows in the format the
         // switches chose.
         Context.MainForm.PlainTextBody = Context.PlainTextBody;

         if (!String.IsNullOrEmpty(File))
         {
            Context.OpenMailFile(File);
         }

         // Printing is set only by the silent switch, so a silent run prints and then closes
         // without user action.
         if (Context.Printing)
         {
            Context.MainForm.Print(false);
            Context.Close();
         }
      }

      private static void _Parse()
      {
         // Reset first so these stay false unless a switch below sets them.
         Context.PlainTextFormatDefined = false;
         Context.ReleaseLicense = false;
         
         // Switches start with '/' or '-' and are case-insensitive; unknown ones are ignored. Any
         // other argument is taken as the file, so the last one wins.
         if (_args.Length > 0)
         {
            // decode each of the args
            foreach (string arg in _args)
            {
               if (arg[0] == '/' || arg[0] == '-')
               {
                  // command-line switch
                  string check = arg.Substring(1).ToLower();
                  if (check == "s" || check == "silent")
                  {
                     Context.Silent = true;
                     Context.Printing = true;
                  }
                  if (check == "html" || check == "h")
                  {
                     Context.PlainTextBody = false;
                     Context.PlainTextFormatDefined = true;
                  }
                  if (check == "rtf" || check == "r")
                  {
                     Context.PlainTextBody = false;
                     Context.PlainTextFormatDefined = true;
                  }
                  if (check == "log" || check == "l")
                  {
                     Context.StartLogOnStartup = true;
                  }
                  if (check == "release" || check == "releaselicense")
                  {
                     Context.ReleaseLicense = true;
                  }
               }
               else
               {
                  // possible file
                  _file = arg;
               }
            }
         }
         else
         {
            // With no arguments, falls back to the last-mail file in the common application data
            // folder.
            string appData = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            _file = Path.Combine(appData, Constants.LAST_MAIL_DATA_FILE + LocalizedResources.GetText12() + Constants.LAST_MAIL_DATA_EXTN);
            // Cleared so the post-init handler skips opening a file.
            if (!System.IO.File.Exists(_file))
            {
               // if file doesn't exist, ignore it
               _file = null;
            }
         }
      }
   }
}
