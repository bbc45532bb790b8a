/*
 * Finds the default printer by building settings for each installed printer name and returning the
 * first one that Windows reports as default, or an empty string if none is.
 */
using System.Drawing.Printing;

namespace Leap.Timesheet.Common
{
    public static class PrintingUtilities
    {

        /// <summary>
        /// Returns the name of the default printer.
        /// </summary>
        public static string DefaultPrinterName
        {
            get
            {
                PrinterSettings.StringCollection printers = PrinterSettings.InstalledPrinters;

                foreach (string printer in printers)
                {
                    PrinterSettings settings = new PrinterSettings();
                    // Setting PrinterName makes IsDefaultPrinter refer to that printer.
                    settings.PrinterName = printer;
                    if (settings.IsDefaultPrinter)
                    {
                        return settings.PrinterName;
                    }
                }
                return string.Empty;
            }
        }
    }
}
