/*
 * Opens an option's help address by running the program that the registry lists for HTTP links,
 * with the address as its argument.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using PrileZa;
using PrileZa.WPF;
using System.Diagnostics;
using Microsoft.Win32;

namespace FileTransfer.Controls
{
    public class OptionsControlBase
    {
        public static void GetHelp(string url)
        {
            System.Diagnostics.Process p = new Process();
            p.StartInfo.FileName = GetDefaultBrowser();
            p.StartInfo.Arguments = url;
            p.Start();
        }
        /// <summary>
        /// Lowercases the HTTP open command, drops its quotes and cuts after the last ".exe", so
        /// "C:\Apps\Web.exe" -nohome "%1" becomes c:\apps\web.exe.
        /// </summary>
        public static string GetDefaultBrowser()
        {
            string browser = string.Empty;
            RegistryKey key = null;
            try
            {
                key = Registry.ClassesRoot.OpenSubKey(@"HTTP\shell\open\command", false);

                //trim off quotes
                browser = key.GetValue(null).ToString().ToLower().Replace("\"", "");
                if (!browser.EndsWith("exe"))
                {
                    //get rid of everything after the ".exe"
                    browser = browser.Substring(0, browser.LastIndexOf(".exe") + 4);
                }
            }
            finally
            {
                if (key != null) key.Close();
            }
            return browser;
        }
    }
}
